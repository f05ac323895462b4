namespace Norlebex.PhonemeTest.ApplicationServices.InlineWizard
{
	using Norlebex.Core.Presentation.Commands;

	/// <summary>
	/// The step of a wizard which can change the state (stage) of the wizard.
	/// </summary>
	/// <typeparam name="TEngineStage">The stage of the engine which is used in the wizard.</typeparam>
	public interface IInlineWizardStep<TEngineStage> where TEngineStage : struct
	{
		/// <summary>
		/// Gets the wizard command which can be used to change the current state (stage).
		/// </summary>
		ICommand<TEngineStage> GoToStageCommand { get; }
	}

	/// <summary>
	/// The step of a wizard which can change the state (stage) of the wizard.
	/// </summary>
	/// <typeparam name="TEngineStage">The stage of the engine which is used in the wizard.</typeparam>
	/// <typeparam name="TEngine">The engine which is used in the wizard.</typeparam>
	public interface IInlineWizardStep<TEngineStage, out TEngine> : IInlineWizardStep<TEngineStage>
		where TEngineStage : struct
		where TEngine : class, IInlineEngine<TEngineStage>
	{
		/// <summary>
		/// Wizard that hosts this step and its engine.
		/// </summary>
		IInlineWizard<TEngineStage, TEngine> Wizard { get; }
	}
}
