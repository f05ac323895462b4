/*
 * Event data that carries the new stimulus play status, set once in the constructor.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
	using System;

	public class StimulusPlayStatusChangedEventArgs : EventArgs
	{
		public StimulusPlayStatusChangedEventArgs(StimulusPlayStatus stimulusPlayStatus)
		{
			this.StimulusPlayStatus = stimulusPlayStatus;
		}

		public StimulusPlayStatus StimulusPlayStatus { get; private set; }
	}
}
