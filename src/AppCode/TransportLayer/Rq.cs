/*
 * Groups three WebRest instances, q1, q2 and q3, each created when Rq is constructed so the
 * getters never return an uninitialised field unless null is assigned later.
 */
namespace EvviRio.AppCode.TransportLayer
{
    public class Rq
    {
        WebRest _q1 = new WebRest();
        public WebRest q1
        {
            get
            {
                return _q1;
            }
            set
            {
                // Assigns only when the new reference differs from the current one, so setting the
                // same instance again changes nothing.
                if (_q1 != value)
                    _q1 = value;
            }
        }

        WebRest _q2 = new WebRest();
        public WebRest q2
        {
            get
            {
                return _q2;
            }
            set
            {
                if (_q2 != value)
                    _q2 = value;
            }
        }

        WebRest _q3 = new WebRest();
        public WebRest q3
        {
            get
            {
                return _q3;
            }
            set
            {
                if (_q3 != value)
                    _q3 = value;
            }
        }
    }

}
