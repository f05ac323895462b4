// Stand-in for Norlebex.General.Audio.Device of the in-house sound mixer library (the sound device):
// one output device.
namespace Norlebex.General.Audio
{
	public class Device
	{
		public Device(string deviceId, string deviceName)
		{
			DeviceId = deviceId;
			DeviceName = deviceName;
		}

		public string DeviceId { get; private set; }

		public string DeviceName { get; private set; }
	}
}
