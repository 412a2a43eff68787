namespace EvviRio.AppCode.Common
{
    /// <summary>
    /// The terminal's settings (MyDevice) and the logged-in session (MySession).
    /// </summary>
    public class Cfg
    {
        public Device MyDevice = new Device();
        public Session MySession = new Session();
    }
}
