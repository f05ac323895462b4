namespace Norlebex.PhonemeTest.ApplicationServices.InlineWizard
{
	using System.ComponentModel;

	using Norlebex.Core.Presentation.Commands;

	/// <summary>
	/// The inline wizard defines the behavior of an inline process.
	/// This wizard is the non storyboard based wizard, a gui can change its state (stage) by using the GoToStageCommand.
	/// It hosts an IInlineEngine which implements all the work the wizard's step is about.
	/// </summary>
	/// <typeparam name="TEngineStage">The class which is used as IInlineEngine implementation.</typeparam>
	public interface IInlineWizard<TEngineStage> : INotifyPropertyChanged
		where TEngineStage : struct
	{
		/// <summary>
		/// Gets the current stage of the wizard and the engine.
		/// </summary>
		TEngineStage CurrentStage { get; }

		/// <summary>
		/// Gets the current step.
		/// </summary>
		IInlineWizardStep<TEngineStage> CurrentStep { get; }

		/// <summary>
		/// Gets the command for changing the stage.
		/// </summary>
		ICommand<TEngineStage> GoToStageCommand { get; }
	}

	/// <summary>
	/// Wizard that also exposes its hosted engine; TEngine is covariant so it can be read through a
	/// base engine type.
	/// </summary>
	public interface IInlineWizard<TEngineStage, out TEngine> : IInlineWizard<TEngineStage>, INotifyPropertyChanged
		where TEngineStage : struct
		where TEngine : class, IInlineEngine<TEngineStage>
	{
		/// <summary>
		/// Gets the current engine which is hosted by the wizard.
		/// </summary>
		TEngine Engine { get; }
	}
}
