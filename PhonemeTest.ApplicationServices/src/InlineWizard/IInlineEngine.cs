namespace Norlebex.PhonemeTest.ApplicationServices.InlineWizard
{
	using System;

	using Norlebex.Core;

	/// <summary>
	/// The engine of the inline wizard.
	/// </summary>
	/// <typeparam name="TEngineStage">The enum type with the stages of the wizard.</typeparam>
	public interface IInlineEngine<TEngineStage>
		where TEngineStage : struct
	{
		/// <summary>
		/// Gets the current stage.
		/// </summary>
		TEngineStage CurrentStage { get; }

		/// <summary>
		/// Raised after CurrentStage changes, carrying the new stage.
		/// </summary>
		event EventHandler<EventArgs<TEngineStage>> CurrentStageChanged;

		/// <summary>
		/// Goes to the defined stage.
		/// </summary>
		/// <remarks>Please use InlineWizardStep.GoToStageCommand to change the stage.</remarks>
		/// <param name="stage">The requested stage.</param>
		void GoToStage(TEngineStage stage);
	}
}
