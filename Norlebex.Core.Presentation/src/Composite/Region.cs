using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace Norlebex.Core.Presentation.Composite
{

    /// <summary>
    /// Represents an visual area (<see cref="IRegion"/>) in a Composite Application that can dynamically show content.
    /// </summary>
    public class Region : IRegion
    {
        readonly RegionType _regionType;
        /// <summary>
        /// This single collection backs both Views and ActiveViews; each holds a view and its name
        /// and active flag.
        /// </summary>
        ObservableCollection<ItemMetadata> _itemMetadataCollection;
        IViewsCollection _views;
        IViewsCollection _activeViews;
        /// <summary>
        /// Created by the first Activate, Deactivate or UpdateActiveViews call; until then
        /// ActiveViewsChanged is never raised.
        /// </summary>
        ViewsCollectionChangedMonitor _viewsCollectionChangedMonitor;

        /// <summary>
        /// Raised through the monitor only. Once it exists, changes to ActiveViews outside a batch
        /// are forwarded too, such as Add and Remove in an AllActiveViews region.
        /// </summary>
        public event EventHandler<RegionActiveViewsChangedEventArgs> ActiveViewsChanged;

        /// <summary>
        /// Initializes an instance of the <see cref="Region"/> class.
        /// </summary>
        public Region()
            : this(RegionType.MultipleActiveViews)
        {
        }

        /// <summary>
        /// The region type is fixed for the life of the instance.
        /// </summary>
        public Region(RegionType regionType)
        {
            _regionType = regionType;
        }


        /// <summary>
        /// Gets the collection of views in the region.
        /// </summary>
        /// <value></value>
        public IViewsCollection Views
        {
            get
            {
                // The reason we're using lazy instantiation here and in ActiveViews is because the Predicate<T> used by the ViewsCollecion
                // needs a fully constructed Region, so it cannot be passed at the constructor. An alternative would be to expose an initialize
                // method. However that would leave the class in an invalid state after construction.
                if (this._views == null)
                {
                    // Views lists every added item whether active or not.
                    this._views = new ViewsCollection(ItemMetadataCollection, x => true);
                }

                return this._views;
            }
        }
        /// <summary>
        /// Gets the collection of the currently active views in the region.
        /// </summary>
        /// <value></value>
        public IViewsCollection ActiveViews
        {
            get
            {
                // ActiveViews is then the same object as Views, so the IsActive flags do not
                // decide membership.
                if (_regionType == RegionType.AllActiveViews)
                {
                    return Views;
                }

                if (this._activeViews == null)
                {
                    this._activeViews = new ViewsCollection(ItemMetadataCollection, x => x.IsActive);
                }

                return this._activeViews;
            }
        }

        /// <summary>
        /// Adds a new view to the region.
        /// </summary>
        /// <param name="view">The view to add.</param>
        /// <returns>
        /// Returns the IRegionManager that is in the scope of the region. To get the region manager
        /// for a specific view in the region, use the <see cref="RegionManager.GetRegionManager"/> attached property.
        /// </returns>
        public IRegionManager Add(object view)
        {
            return this.Add(view, null, false);
        }

        /// <summary>
        /// Adds a new view to the region.
        /// </summary>
        /// <param name="view">The view to add</param>
        /// <param name="viewName">The view name to register with the added view.</param>
        /// <exception cref="System.InvalidOperationException">when the <see cref="Views"/> property already contains the <paramref name="view"/>.</exception>
        /// <exception cref="ArgumentException">when <paramref name="viewName"/> is an empty string.</exception>
        /// <exception cref="ArgumentNullException">when <paramref name="viewName"/> is <see langword="null"/>.</exception>
        public IRegionManager Add(object view, string viewName)
        {
            Guard.ArgumentNotNullOrEmpty(viewName, "viewName");
            return this.Add(view, viewName, false);
        }

        /// <summary>
        /// Adds the specified <paramref name="view"/> to the region, optionally creating a new scope.
        /// </summary>
        /// <param name="view">The view to add to the region.</param>
        /// <param name="viewName">The name of the view.</param>
        /// <param name="createRegionManagerScope">When <see langword="true"/> the <see cref="IRegionManager"/> associated 
        /// with this region will create a new region manager scope and will add a new <see cref="IRegionManager"/> 
        /// to the added <paramref name="view"/>.</param>
        /// <returns>
        /// If <paramref name="createRegionManagerScope"/> is <see langword="true"/>, it returns the
        /// new scoped <see cref="IRegionManager"/> that is associated to the added view; otherwise it returns
        /// the <see cref="IRegionManager"/> that owns this <see cref="IRegion"/>.
        /// </returns>
        public IRegionManager Add(object view, string viewName, bool createRegionManagerScope)
        {
            // RegionManager may still be null here; it is stored on the view and returned as is.
            IRegionManager manager = createRegionManagerScope ? RegionManager.CreateRegionManager() : RegionManager;

            InnerAdd(view, viewName, manager);

            return manager;
        }

        /// <summary>
        /// Removes the specified <paramref name="view"/> from the region.
        /// </summary>
        /// <param name="view">The view to remove.</param>
        public void Remove(object view)
        {
            // Throws for a null view or one that is not in this region.
            var itemMetadata = GetItemMetadataOrThrow(view);

            ItemMetadataCollection.Remove(itemMetadata);

            DependencyObject d = view as DependencyObject;

            // The attached manager is cleared only when it still points to this region's manager,
            // so a scoped manager given by Add stays on the view.
            if (d != null && Composite.RegionManager.GetRegionManager(d) == RegionManager)
            {
                d.ClearValue(Composite.RegionManager.RegionManagerProperty);
            }
        }

        /// <summary>
        /// Activates the specified <paramref name="view"/>. In a region that allows a single active view,
        /// the currently active view gets deactivated.
        /// </summary>
        /// <param name="view">The view to activate</param>
        /// <exception cref="ArgumentException">when <paramref name="view"/> is not a view on the region.</exception>
        ///<exception cref="ArgumentNullException">when <paramref name="view"/> is <see langword="null" />.</exception>
        public void Activate(object view)
        {
            // The previously active view is deactivated in the same batch, so listeners get one
            // notice with both the old and the new view.
            if (_regionType == RegionType.SingleActiveView)
            {
                var deactivatedViews = new List<object>();
                var activatedViews = new List<object> { view };
                var currentActiveView = ((IEnumerable<object>)ActiveViews).FirstOrDefault();
                // Reference comparison. Activating the view that is already active deactivates
                // nothing.
                if (currentActiveView != null && currentActiveView != view)
                {
                    deactivatedViews.Add(currentActiveView);
                }

                UpdateActiveViews(deactivatedViews, activatedViews);
                return;
            }

            CombinedEventsAction(delegate
            {
                ActivateMetadata(view);
            });
        }

        /// <summary>
        /// Deactivates the specified <paramref name="view"/>.
        /// </summary>
        /// <param name="view">The view to deactivate</param>
        /// <exception cref="ArgumentException">when <paramref name="view"/> is not a view on the region.</exception>
        /// <exception cref="InvalidOperationException">when attempting to deactivate a view on a region of type RegionType.AllActiveViews</exception>
        public void Deactivate(object view)
        {
            // This check comes before any lookup, so even a null or unknown view gets
            // InvalidOperationException here.
            if (_regionType == RegionType.AllActiveViews)
            {
                throw new InvalidOperationException("Deactivate is not possible");
            }

            CombinedEventsAction(delegate
            {
                DeactivateMetadata(view);
            });
        }

        /// <summary>
        /// Provides the ability to publish and update the manually activated views at the same time
        /// related to this region.<see cref="ActiveViewsChanged"/> event and method <see cref="Deactivate"/>
        /// and <see cref="Activate"/> are incompatible and should not be used together when operating with 
        /// this method.
        /// </summary>
        /// <param name="deactivatedViews">Views to be deactivated.</param>
        /// <param name="activatedViews">Views to be activated.</param>
        public void UpdateActiveViews(IEnumerable<object> deactivatedViews, IEnumerable<object> activatedViews)
        {
            CombinedEventsAction(delegate
            {
                foreach (var item in deactivatedViews)
                {
                    // Views that are not active are skipped instead of throwing. An unknown view
                    // in activatedViews throws partway through, and the changes made before it
                    // stay.
                    if (this.ActiveViews.Contains(item))
                    {
                        this.DeactivateMetadata(item);
                    }
                }

                foreach (var item in activatedViews)
                {
                    this.ActivateMetadata(item);
                }
            });
        }

        /// <summary>
        /// Returns a view that was added to the <see cref="Region"/> using the view name.
        /// </summary>
        /// <param name="viewName">The view name that was used when adding the view to the <see cref="Region"/>.</param>
        /// <returns>Returns the view that was added with the view name or <see langword="null"/> if no views were found.</returns>
        /// <exception cref="ArgumentException">when <paramref name="viewName"/> is an empty string.</exception>
        /// <exception cref="ArgumentNullException">when <paramref name="viewName"/> is <see langword="null"/>.</exception>
        public object GetView(string viewName)
        {
            Guard.ArgumentNotNullOrEmpty(viewName, "viewName");

            // Names are matched exactly and case-sensitively; unnamed views have a null Name and
            // never match.
            ItemMetadata metadata = ItemMetadataCollection.FirstOrDefault(x => x.Name == viewName);
            if (metadata != null)
                return metadata.Item;

            return null;
        }


        /// <summary>
        /// Gets or sets the <see cref="IRegionManager"/> that is related to this instance.
        /// </summary>
        /// <value>The <see cref="IRegionManager"/>.</value>
        /// <remarks>
        /// Normally you do not need to set this property in your code, as the <see cref="IRegionManager"/> sets it
        /// automatically when a region is created and added to its <see cref="IRegionCollection"/> in one of the
        /// <see cref="IRegionManager.Regions"/> collections.
        /// </remarks>
        public IRegionManager RegionManager
        {
            get;
            set;
        }

        protected ObservableCollection<ItemMetadata> ItemMetadataCollection
        {
            get
            {
                if (_itemMetadataCollection == null)
                {
                    _itemMetadataCollection = new ObservableCollection<ItemMetadata>();
                }
                return _itemMetadataCollection;
            }
        }

        void InnerAdd(object view, string name, IRegionManager regionManager)
        {
            // Duplicates are found by reference, not by Equals, so two equal but distinct objects
            // can both be added.
            if (ItemMetadataCollection.FirstOrDefault(x => x.Item == view) != null)
            {
                throw new InvalidOperationException("view already exists");
            }


            var itemMetadata = new ItemMetadata(view);
            // Null or empty names are not stored, so any number of unnamed views may be added.
            // Names must be unique within the region.
            if (!String.IsNullOrEmpty(name))
            {
                if (ItemMetadataCollection.FirstOrDefault(x => x.Name == name) != null)
                {
                    throw new InvalidOperationException("region already exists");
                }
                itemMetadata.Name = name;
            }

            // The manager is attached before the metadata is added, so collection-change handlers
            // already see it on the view.
            DependencyObject dependencyObject = view as DependencyObject;
            if (dependencyObject != null)
            {
                Composite.RegionManager.SetRegionManager(dependencyObject, regionManager);
            }

            ItemMetadataCollection.Add(itemMetadata);
        }

        ItemMetadata GetItemMetadataOrThrow(object view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            ItemMetadata itemMetadata = ItemMetadataCollection.FirstOrDefault(x => x.Item == view);
            if (itemMetadata == null)
            {
                throw new ArgumentException("view is not in the region");
            }

            return itemMetadata;
        }

        void ActivateMetadata(object view)
        {
            var itemMetadata = GetItemMetadataOrThrow(view);

            if (!itemMetadata.IsActive)
            {
                itemMetadata.IsActive = true;
            }
        }

        void DeactivateMetadata(object view)
        {
            var itemMetadata = GetItemMetadataOrThrow(view);

            if (itemMetadata.IsActive)
            {
                itemMetadata.IsActive = false;
            }
        }


        /// <summary>
        /// Nested calls share one monitor; only the outermost scope publishes, as a single combined
        /// notice.
        /// </summary>
        void CombinedEventsAction(Action actionToExecute)
        {
            if (_viewsCollectionChangedMonitor == null)
            {
                _viewsCollectionChangedMonitor = new ViewsCollectionChangedMonitor(ActiveViews);
                _viewsCollectionChangedMonitor.CollectionChanged += this.OnViewsCollectionChangedMonitorOnCollectionChanged;
            }

            using (_viewsCollectionChangedMonitor.CombineEvents())
            {
                actionToExecute();
            }
        }

        void OnViewsCollectionChangedMonitorOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Null OldItems or NewItems become empty lists, so handlers never receive null. The
            // copies are needed because the monitor clears its lists after notifying.
            ActiveViewsChanged.Notify(this, new RegionActiveViewsChangedEventArgs(notifyCollectionChangedEventArgs.OldItems == null ? new List<object>() : notifyCollectionChangedEventArgs.OldItems.Cast<object>().ToList(), notifyCollectionChangedEventArgs.NewItems == null ? new List<object>() : notifyCollectionChangedEventArgs.NewItems.Cast<object>().ToList()));
        }


    }
}
