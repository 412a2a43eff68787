/*
 * Groups the device configuration, current user and field definitions; DetailDef.GetDefPrc reads
 * both IDADD values from this session.
 */
using EvviRio.Models;
using EvviRio.Mod;

namespace EvviRio.AppCode.Common
{
    public class Session
    {
        public MeritDeviceConfig MyMeritDeviceConfig = new MeritDeviceConfig();
        public User MyUser = new User();
        public DetailDef DefInfo = new DetailDef();
    }
}
