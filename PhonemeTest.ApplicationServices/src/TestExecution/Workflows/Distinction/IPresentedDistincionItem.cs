/*
 * One presented distinction entry: phoneme, level, position, correctness and an optional answered
 * position.
 */
using System;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction {
	public interface IPresentedDistincionItem
	{
		PhonemeType Phoneme { get; }
		Int32 Level { get; }
		Int32 Position { get; }
		Boolean IsCorrectAnswer { get; }
		Int32? PositionAnswer { get; }
	}
}
