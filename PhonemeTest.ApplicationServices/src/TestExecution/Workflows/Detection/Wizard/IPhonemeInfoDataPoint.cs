/*
 * Graph data point for one phoneme that links its detection info with an Int32 hearing threshold
 * and Double minimum and maximum values.
 */
using System;
using System.ComponentModel;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	public interface IPhonemeInfoDataPoint : IDataPoint, INotifyPropertyChanged
	{
		IDetectionPhonemeInfo DetectionPhonemeInfo { get; }
		Int32 HearingThresholdLevel { get; }
		Double MaxValue { get; }
		Double MinValue { get; }
	}
}
