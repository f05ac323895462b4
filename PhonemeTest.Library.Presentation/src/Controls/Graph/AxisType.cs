namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Scale type of a graph axis.
    /// </summary>
    public enum AxisType
    {
        ///<summary>The linear axis scale.</summary>
        Linear,

        ///<summary>The logarithmic axis scale.</summary>
        Logarithmic,

        ///<summary>The axis scale on the base of discrete categories.</summary>
        Discrete
    }
}
