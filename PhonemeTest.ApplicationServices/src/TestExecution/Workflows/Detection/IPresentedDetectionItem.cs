/*
 * One presented detection entry: a phoneme type, an Int32 level and a nullable detected flag.
 */
using System;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection
{
	public interface IPresentedDetectionItem
	{
		PhonemeType Phoneme { get; }
		Int32 Level { get; }
		Boolean? IsDetected { get; }
	}
}
