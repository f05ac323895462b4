/*
 * Three region modes, named by how active views behave, with explicit values 0, 1 and 2.
 */
namespace Norlebex.Core.Presentation.Composite {
    public enum RegionType {
        MultipleActiveViews = 0,
        AllActiveViews = 1,
        SingleActiveView = 2
    }
}
