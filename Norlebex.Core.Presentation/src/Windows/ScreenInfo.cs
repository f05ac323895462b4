/*
 * Describes one display monitor (handle, bounds, working area, bit depth, device name and primary
 * flag) using native monitor queries. Static factories map a point or a rectangle to the nearest
 * monitor, and AllScreens enumerates the monitors once and caches the array until display settings
 * start changing. When the system reports no multi-monitor support, or the handle equals the
 * PrimaryMonitor marker, a single screen covering the virtual screen is used instead. WorkingArea
 * is computed lazily per instance and is recomputed whenever a shared counter, bumped by desktop
 * preference changes, differs from the value that instance last saw.
 */
namespace Norlebex.Core.Presentation.Windows {
    using System;
    using System.Collections;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using Microsoft.Win32;
    using Norlebex.Core.Presentation.Win32;
    using Norlebex.Core.Presentation.Win32.Structs;

    public class ScreenInfo {
        /// <summary>
        /// Builds a screen without a supplied device context, so on the multi-monitor path the main
        /// constructor creates one itself and then deletes it.
        /// </summary>
        internal ScreenInfo(IntPtr monitor) : this(monitor, IntPtr.Zero) {}

        /// <summary>
        /// Marker handle that the constructor and WorkingArea compare against to choose the
        /// single-screen path; no native call in this class receives it as a real monitor handle.
        /// </summary>
        private const int PrimaryMonitor = unchecked ((int) 0xbaadf00d);

		private readonly int _bitDepth;
        private readonly Rect _bounds;
        /// <summary>
        /// Desktop-change count for which this instance last computed WorkingArea; -1 never matches
        /// the shared count, which is 0 once read, so the first read computes it.
        /// </summary>
        private int _currentDesktopChangedCount = -1;
        private readonly string _deviceName;
        private readonly IntPtr _hmonitor;
        private readonly bool _primary;
        /// <summary>
        /// Cached AllScreens result shared by all instances; it is set to null when display
        /// settings begin changing, so the next read enumerates again.
        /// </summary>
        private static ScreenInfo[] _screens;
        private Rect _workingArea = Rect.Empty;

	    /// <summary>
	    /// -1 means the UserPreferenceChanged handler is not attached yet; DesktopChangedCount
	    /// attaches it and sets the count to 0 on the first read.
	    /// </summary>
	    private static int _desktopChangedCount = -1;

	    /// <summary>
	    /// Decided once, at type initialization, from a system metric: zero selects the
	    /// single-screen paths throughout the class.
	    /// </summary>
	    private static readonly bool MultiMonitorSupport = !(UnsafeNativeMethods.GetSystemMetrics(80) == 0);

	    private static readonly object SyncLock = new object();


	    /// <summary>
	    /// Width and height from two system metrics, used for the single-screen virtual screen
	    /// rectangle.
	    /// </summary>
	    private static Size PrimaryMonitorSize
		{
			get 
			{
				var width = UnsafeNativeMethods.GetSystemMetrics(0);
				var height = UnsafeNativeMethods.GetSystemMetrics(1);

				return new Size(width, height);
			}
		}

        public IntPtr Handle {
            get { return _hmonitor; }
        }

        /// <summary>
        /// With multi-monitor support, four system metrics supply the x, y, width and height of the
        /// rectangle; otherwise it is the primary monitor size anchored at (0,0).
        /// </summary>
        private static Rect VirtualScreen {
            get {
                if (MultiMonitorSupport)
                {
                    return new Rect(
                        UnsafeNativeMethods.GetSystemMetrics(76),
                        UnsafeNativeMethods.GetSystemMetrics(77),
                        UnsafeNativeMethods.GetSystemMetrics(78),
                        UnsafeNativeMethods.GetSystemMetrics(79));
                }
                var primaryMonitorSize = PrimaryMonitorSize;
                return new Rect(0, 0, primaryMonitorSize.Width, primaryMonitorSize.Height);
            }
        }

	    #region internal

		/// <summary>
		/// Fills bounds, the primary flag and the name either from the virtual screen
		/// (single-screen path) or from GetMonitorInfo, then reads bit depth through hdc or through
		/// a DC created for the device and deleted again.
		/// </summary>
		internal ScreenInfo(IntPtr monitor, IntPtr hdc) {
			IntPtr int_hdc = hdc;
			if (!MultiMonitorSupport || monitor == (IntPtr)PrimaryMonitor)
			{
				_bounds = VirtualScreen;
				_primary = true;
				_deviceName = "DISPLAY";
			}
			
			else {
				var info = new NativeMethods.MONITORINFOEX();
				SafeNativeMethods.GetMonitorInfo(new HandleRef(null, monitor), info);
				
				// rcMonitor holds edges, so two corner points are used: left 1920, top 0, right
				// 3840 and bottom 1080 give X 1920, Y 0, Width 1920 and Height 1080.
				_bounds = new Rect(
                    new Point(info.rcMonitor.left, info.rcMonitor.top),
                    new Point(info.rcMonitor.right, info.rcMonitor.bottom));
			    _primary = ((info.dwFlags & NativeMethods.MONITORINFOF_PRIMARY) != 0);
				// szDevice is a fixed-size char buffer, so the null characters left after the name
				// are trimmed from the end.
				_deviceName = new string(info.szDevice);
				_deviceName = _deviceName.TrimEnd((char)0);
				
				// A DC is created only when the caller supplied none; the enumeration callback
				// passes its own hdc, which is used as it is.
				if (hdc == IntPtr.Zero) {
					int_hdc = UnsafeNativeMethods.CreateDC(_deviceName);
				}
			}
			
			_hmonitor = monitor;
			
			// Bit depth is the product of two device capabilities read from the same DC.
			_bitDepth = UnsafeNativeMethods.GetDeviceCaps(new HandleRef(null, int_hdc),12);
			_bitDepth *= UnsafeNativeMethods.GetDeviceCaps(new HandleRef(null, int_hdc),14);	
			
			// Only a DC created above differs from hdc, so only that one is deleted; a DC passed
			// in by the caller stays with its owner.
			if (hdc != int_hdc) {
				UnsafeNativeMethods.DeleteDC(new HandleRef(null, int_hdc));
			}
		}

	    #endregion

	    /// <summary>
	    /// Equality depends on the monitor handle alone, so two instances built at different times
	    /// for the same monitor compare equal; GetHashCode uses the same handle.
	    /// </summary>
	    public override bool Equals(object obj) {
            if (obj is ScreenInfo) {
                var target = (ScreenInfo) obj;
                if (_hmonitor == target._hmonitor) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The int casts truncate coordinates toward zero (10.7 becomes 10), and
        /// MONITOR_DEFAULTTONEAREST makes a point outside every monitor resolve to the closest one.
        /// Each call builds a new instance.
        /// </summary>
        public static ScreenInfo FromPoint(Point point) {
			if (MultiMonitorSupport) {
                var pt = new NativeMethods.POINTSTRUCT((int)point.X, (int)point.Y);
                return new ScreenInfo(SafeNativeMethods.MonitorFromPoint(pt, NativeMethods.MONITOR_DEFAULTTONEAREST));
			}
			return new ScreenInfo((IntPtr)PrimaryMonitor);
		}

        /// <summary>
        /// The rectangle is truncated the same way and converted from x, y, width and height to a
        /// native RECT, and the system picks the monitor it overlaps most or, failing that, the
        /// nearest one.
        /// </summary>
        public static ScreenInfo FromRectangle(Rect rect) {
			if (MultiMonitorSupport) {
                var rc = NativeMethods.RECT.FromXYWH((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
				return new ScreenInfo(SafeNativeMethods.MonitorFromRect(ref rc, NativeMethods.MONITOR_DEFAULTTONEAREST));
			}
			return new ScreenInfo((IntPtr)PrimaryMonitor, IntPtr.Zero);
		}

		/// <summary>
		/// Convenience lookups: each builds a new ScreenInfo and returns only its bounds or its
		/// working area.
		/// </summary>
		public static Rect GetBounds(Point pt) {
			return FromPoint(pt).Bounds;
		}

		public static Rect GetBounds(Rect rect) {
			return FromRectangle(rect).Bounds;
		}

		public override int GetHashCode() {
            return (int)_hmonitor;
		}

		public static Rect GetWorkingArea(Point pt) {
			return FromPoint(pt).WorkingArea;
		}

		public static Rect GetWorkingArea(Rect rect) {
            return FromRectangle(rect).WorkingArea;		
        }

        /// <summary>
        /// Detaches itself on the first notification and clears the cache; AllScreens attaches the
        /// handler again when it rebuilds, so each rebuilt cache gets a fresh subscription.
        /// </summary>
        private static void OnDisplaySettingsChanging(object sender, EventArgs e) {
            SystemEvents.DisplaySettingsChanging -= OnDisplaySettingsChanging;
            _screens = null;
        }

        /// <summary>
        /// Only Desktop-category changes bump the shared counter; Interlocked makes the increment
        /// atomic, and each instance's WorkingArea picks up the new value on its next read.
        /// </summary>
        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e) {
            // the working areas are changed on a user preference changing...
            if (e.Category == UserPreferenceCategory.Desktop) {
                Interlocked.Increment(ref _desktopChangedCount);   
            }         
		}

        public override string ToString() {
            return GetType().Name + "[Bounds=" + Bounds + " WorkingArea=" + WorkingArea + " Primary=" + Primary + " DeviceName=" + DeviceName;
        }

        /// <summary>
        /// Enumerates monitors through a callback object and releases the screen DC in finally even
        /// if enumeration throws. If no monitor is reported, a single screen built from the
        /// PrimaryMonitor marker is cached; without multi-monitor support the array holds only
        /// PrimaryScreen.
        /// </summary>
        public static ScreenInfo[] AllScreens {
			get {
                if (_screens == null) {
                    if (MultiMonitorSupport) {
                        var closure = new MonitorEnumCallback();
                        var proc = new NativeMethods.MonitorEnumProc(closure.Callback);
                        var screenDC = UnsafeNativeMethods.GetDC(NativeMethods.NullHandleRef);

                        try {
                            SafeNativeMethods.EnumDisplayMonitors(new HandleRef(null, screenDC), null, proc, IntPtr.Zero);
                        }
                        finally {
                            UnsafeNativeMethods.ReleaseDC(NativeMethods.NullHandleRef, new HandleRef(null, screenDC));
                        }

                        if (closure.Screens.Count > 0) {
                            // The ArrayList contents are copied into a typed array before it is
                            // published to the cache.
                            var allScreens = new ScreenInfo[closure.Screens.Count];
                            closure.Screens.CopyTo(allScreens, 0);
                            _screens = allScreens;
                        }
                        else {
                            _screens = new[] {new ScreenInfo((IntPtr) PrimaryMonitor)};
                        }
                    }
                    else {
                        _screens = new[] {PrimaryScreen};
                    }
                    SystemEvents.DisplaySettingsChanging += OnDisplaySettingsChanging;
                }
                return _screens;
            }
        }

        public int BitsPerPixel {
		    get { return _bitDepth; }
        }

		public Rect Bounds {
		    get { return _bounds; }
        }

        /// <summary>
        /// Double-checked lock: the handler is attached and the count set to 0 only once, even when
        /// several threads read it for the first time together.
        /// </summary>
        private static int DesktopChangedCount {
            get {                
                if (_desktopChangedCount == -1) {
                    lock (SyncLock) {
                        if (_desktopChangedCount == -1) {
                            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
                            _desktopChangedCount = 0;
                        }
                    }
                }
                return _desktopChangedCount;
            }
        }

		public string DeviceName {
		    get { return _deviceName; }
        }

		public bool Primary {
		    get { return _primary; }
        }

		/// <summary>
		/// Without multi-monitor support, each read builds a new single screen; otherwise the
		/// cached array is searched, and null comes back if no entry carries the primary flag.
		/// </summary>
		public static ScreenInfo PrimaryScreen {
			get {
                if (!MultiMonitorSupport)
                {
                    return new ScreenInfo((IntPtr)PrimaryMonitor, IntPtr.Zero);
                }
                var all = AllScreens;
			    return all.FirstOrDefault(t => t._primary);
            }
        }

		/// <summary>
		/// System-wide work area from SystemParametersInfo, used on the single-screen path.
		/// </summary>
		private static Rect SystemWorkingArea {
			get {
                var r = new NativeMethods.RECT();
				UnsafeNativeMethods.SystemParametersInfo(SPI.GETWORKAREA, 0, ref r, 0);
                return new Rect(new Point(r.left, r.top), new Point(r.right, r.bottom));
			}
        }

		/// <summary>
		/// Recomputed only when the shared count differs from the stored one. Example: a shared
		/// count of 0 and a stored -1 trigger a read; with 0 stored, the cached rectangle is reused
		/// until a Desktop change raises the count to 1.
		/// </summary>
		public Rect WorkingArea {
			get {
				if (_currentDesktopChangedCount != DesktopChangedCount) {
                    Interlocked.Exchange(ref _currentDesktopChangedCount, DesktopChangedCount);
					if (!MultiMonitorSupport || _hmonitor == (IntPtr)PrimaryMonitor) {						
						_workingArea = SystemWorkingArea;
					}
					else {
                        var info = new NativeMethods.MONITORINFOEX();
						SafeNativeMethods.GetMonitorInfo(new HandleRef(null, _hmonitor), info);
                        // The rcWork edges become a Rect the same way rcMonitor does in the
                        // constructor.
                        _workingArea = new Rect(new Point(info.rcWork.left, info.rcWork.top), new Point(info.rcWork.right, info.rcWork.bottom));
                    }
				}
				return _workingArea;
			}
        }

        /// <summary>
        /// Collects one ScreenInfo for each monitor that EnumDisplayMonitors reports, passing along
        /// the enumeration's hdc; returning true lets the enumeration continue.
        /// </summary>
        private sealed class MonitorEnumCallback {
            public readonly ArrayList Screens = new ArrayList();
            public bool Callback(IntPtr monitor, IntPtr hdc, IntPtr lprcMonitor, IntPtr lparam) {
                Screens.Add(new ScreenInfo(monitor, hdc));
                return true;
            }
        }
    }
}
