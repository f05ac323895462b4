/*
 * Plain settable holder that pairs an .inf file name with a device id and a driver version,
 * exposed through IInfFileInfo.
 */
using System;

namespace Norlebex.Chinook.Installation.Drivers.Configuration
{
    public class InfFileInfo : IInfFileInfo
    {
        public string DeviceId
        {
            get; 
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        public Version DriverVersion
        {
            get; 
            set;
        }
    }
}
