/*
 * Observable wrapper for a phoneme with a selection flag; Update takes the new flag and returns a
 * Boolean.
 */
using Norlebex.PhonemeTest.Domain;
using System;
using System.ComponentModel;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection {
	public interface IDetectionPhonemeInfo : INotifyPropertyChanged
	{
		IPhoneme Phoneme { get; }
		Boolean IsSelected { get; }
		Boolean Update(Boolean isSelected);
	}
}
