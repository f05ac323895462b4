namespace Norlebex.PhonemeTest.UserInterface.Reporting.ConfusionMatrix
{
    /// <summary>
    /// Base cell
    /// </summary>
    public class BaseCell
    {
        /// <summary>
        /// Gets or sets the text to display
        /// </summary>
        public string Text { get; set; }
    }
    
    /// <summary>
    /// Cell in the matrix without any associated value meaning
    /// </summary>
    public class EmptyCell : BaseCell
    {
    }
    
    /// <summary>
    /// Cell in the matrix with a correct answer
    /// </summary>
    public class CorrectCell : BaseCell
    {
    } 

    /// <summary>
    /// Cell in the matrix placed as the first in data, representing a logatome
    /// </summary>
    public class LogatomeCell : BaseCell
    {
    }

    /// <summary>
    /// Cell in the matrix with a wrong answer (empty or having a wrong value)
    /// </summary>
    public class ProblemCell : BaseCell
    {
    }

    /// <summary>
    /// The top left cell, always visible
    /// </summary>
    public class TopLeftCell : BaseCell
    {
    }

    /// <summary>
    /// The top cell
    /// </summary>
    public class TopCell : BaseCell
    {
    }

    /// <summary>
    /// The left cell
    /// </summary>
    public class LeftCell : BaseCell
    {
    }
}
