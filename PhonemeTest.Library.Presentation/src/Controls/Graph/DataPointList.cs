namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System.Collections.Generic;

    using System.Collections.ObjectModel;
    ///<summary>
    /// An observable list of <see cref="DataPoint"/>s.
    ///</summary>
    public class DataPointList : ObservableCollection<DataPoint>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataPointList"/> class.
        /// </summary>
        /// <param name="collection">The collection from which the elements are copied.</param>
        public DataPointList(IEnumerable<DataPoint> collection) : base(collection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPointList"/> class
        /// that contains elements copied from the specified list.
        /// </summary>
        /// <param name="list">The list from which the elements are copied.</param>
        public DataPointList(List<DataPoint> list) : base(list)
        {
        }
    }
}
