// Stand-in for Norlebex.General.Audio.SoundMixer of the in-house sound mixer library, which fronts the
// sound device (not in the repository, not served). Device stand-in: one output device; master and
// application volume and mute are kept in memory and a change raises SoundMixerDataChanged;
// PlaySound logs the file and attenuation and raises PlayFinished after the wav file's duration
// (a repeated sound plays on until StopSound), on the thread that created the mixer. No sound is made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Norlebex.General.Audio.Common;

namespace Norlebex.General.Audio
{
	public class SoundMixer : ISoundMixer
	{
		private readonly ILogService _logService;
		private readonly Device _device = new Device("{0.0.0.00000000}.{stand-in}", "Speakers (stand-in)");
		private readonly object _lock = new object();
		private double _masterVolume = 1;
		private double _applicationVolume = 1;
		private bool _masterMute;
		private bool _applicationMute;
		private Timer _playTimer;
		private int _playId;
		private readonly SynchronizationContext _context = SynchronizationContext.Current;

		public SoundMixer(ILogService logService)
		{
			_logService = logService;
		}

		public bool IsSoundMixerAvailable
		{
			get { return true; }
		}

		public ICollection<Device> OutputAudioDevices
		{
			get { return new[] { _device }; }
		}

		public event EventHandler PlayFinished;

		public event EventHandler SoundMixerDataChanged;

		public Device GetSelectedOuputAudioDevice()
		{
			return _device;
		}

		public void SetOuputAudioDevice(string deviceId)
		{
			if (deviceId != _device.DeviceId)
			{
				throw new SoundMixerException("Unknown output audio device: " + deviceId);
			}
		}

		public double GetMasterVolumeFromSelectedOutputAudioDevice()
		{
			return _masterVolume;
		}

		public double GetApplicationVolumeFromSelectedOutputAudioDevice()
		{
			return _applicationVolume;
		}

		public bool GetMasterMuteFromSelectedOuputAudioDevice()
		{
			return _masterMute;
		}

		public bool GetApplicationMuteFromSelectedOutputAudioDevice()
		{
			return _applicationMute;
		}

		public void SetMasterVolumeOfSelectedOutputAudioDevice(double volume)
		{
			Change(ref _masterVolume, volume);
		}

		public void SetApplicationVolumeOfSelectedOutputAudioDevice(double volume)
		{
			Change(ref _applicationVolume, volume);
		}

		public void SetMasterMuteOfSelctedOutputAudioDevice(bool mute)
		{
			Change(ref _masterMute, mute);
		}

		public void SetApplicationMuteOfSelectedOutputAudioDevice(bool mute)
		{
			Change(ref _applicationMute, mute);
		}

		public void PlaySound(string wavFile, int attenuation, bool repeat)
		{
			StopSound();
			TimeSpan duration;
			try
			{
				duration = ReadDuration(wavFile);
			}
			catch (Exception e)
			{
				// Like a device that fails to open the file: nothing plays and no PlayFinished comes.
				_logService.Error("PlaySound failed: " + wavFile, e);
				return;
			}
			_logService.Debug(string.Format("PlaySound '{0}' attenuation {1} repeat {2} duration {3} ms", wavFile, attenuation, repeat, (int)duration.TotalMilliseconds));
			if (!repeat)
			{
				lock (_lock)
				{
					_playTimer = new Timer(OnPlayed, _playId, duration, Timeout.InfiniteTimeSpan);
				}
			}
		}

		public void StopSound()
		{
			lock (_lock)
			{
				_playId++;
				if (_playTimer != null)
				{
					_playTimer.Dispose();
					_playTimer = null;
				}
			}
		}

		public void Dispose()
		{
			StopSound();
		}

		private void OnPlayed(object state)
		{
			lock (_lock)
			{
				// A stopped or replaced sound reports nothing.
				if ((int)state != _playId)
				{
					return;
				}
				_playTimer.Dispose();
				_playTimer = null;
			}
			// Reported on the thread that created the mixer, as a device's completion message is.
			if (_context != null)
			{
				_context.Post(_ => RaisePlayFinished(), null);
			}
			else
			{
				RaisePlayFinished();
			}
		}

		private void RaisePlayFinished()
		{
			var handler = PlayFinished;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void Change<T>(ref T field, T value)
		{
			if (!Equals(field, value))
			{
				field = value;
				var handler = SoundMixerDataChanged;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Length of the RIFF/WAVE file's data chunk divided by its byte rate.
		/// </summary>
		private static TimeSpan ReadDuration(string wavFile)
		{
			using (var reader = new BinaryReader(File.OpenRead(wavFile)))
			{
				if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
				{
					throw new SoundMixerException("Not a wav file: " + wavFile);
				}
				reader.ReadBytes(8);
				var byteRate = 0;
				while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
				{
					var chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
					var size = reader.ReadInt32();
					if (chunk == "fmt ")
					{
						var format = reader.ReadBytes(size);
						byteRate = BitConverter.ToInt32(format, 8);
					}
					else if (chunk == "data" && byteRate > 0)
					{
						return TimeSpan.FromMilliseconds(size * 1000.0 / byteRate);
					}
					else
					{
						reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
					}
				}
				throw new SoundMixerException("No wav data: " + wavFile);
			}
		}
	}
}
