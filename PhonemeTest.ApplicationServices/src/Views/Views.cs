namespace Norlebex.PhonemeTest.ApplicationServices.Views
{
    /// <summary>
    /// Defines the kinds of overlays that need to be shown above all other views.
    /// </summary>
    public enum OverlayType
    {
        Calibration,

        TestConditions,

        TestConditionsNoah,

        TestResultsPreview,

        About,

        // phoneme test help
        DetectionHelp,
        DistinctionHelp,
        RecognitionHelp,

        // Results preview help
        DetectionDeleteResults,
        DistinctionDeleteResults,
        RecognitionDeleteResults,

        QuitSession,

        EditNotes,

        // Eula at settings view
        Eula,

        ConfustionMatrix,

        SessionQuitNotAllowedView,

        // Demo workflow stuff
        LinkForSecondScreenTablet,

        // Don't use this overlay to hide overlays. Use HideOverlay() only.
        Empty,
    }

    /// <summary>
    /// Defines the possible views to present.
    /// </summary>
    public enum ViewType
    {
        // No view, e.g. no test whose results are to be previewed.
        None,

        SessionManagament,

        CalibrationInitial,

        Calibration,

        TestResults,

        Detection,

        Distinction,

        Recognition,

        DetectionProfessional,

        InstructionInitial,

    }
}
