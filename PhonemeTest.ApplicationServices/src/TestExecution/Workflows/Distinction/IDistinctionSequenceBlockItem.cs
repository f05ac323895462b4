/*
 * One block entry typed by DistinctionButtonType, with four independent settable flags; nothing
 * here keeps IsCorrect and IsWrong exclusive.
 */
using System;
using System.ComponentModel;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction {
	public interface IDistinctionSequenceBlockItem : INotifyPropertyChanged
	{
		DistinctionButtonType ItemType { get; }
		Boolean IsPlaying { get; set; }
		Boolean IsPressed { get; set; }
		Boolean IsCorrect { get; set; }
		Boolean IsWrong { get; set; }
	}
}
