/*
 * Supplies a symbol image that is built by a callback only when first read, and again after
 * InvalidateImage marks it stale and reports Image as changed so bound readers fetch it anew.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class SymbolImageProvider : INotifyPropertyChanged
    {
        private readonly Func<DrawingImage> _resolveSymbolCallback;
        private bool _resolveSymbolPending;
        private DrawingImage _image;

        public event PropertyChangedEventHandler PropertyChanged;

        public SymbolImageProvider(Func<DrawingImage> resolveSymbolCallback)
        {
            _resolveSymbolPending = true;
            _resolveSymbolCallback = resolveSymbolCallback;
        }

        public void InvalidateImage()
        {
            _image = null;
            PropertyChanged.ChangeAndNotify(ref _resolveSymbolPending, true, this, nameof(Image));
        }

        public DrawingImage Image
        {
            get
            {
                // The pending flag ensures the callback runs once per invalidation, however often
                // Image is read.
                if (_resolveSymbolPending)
                {
                    _image = _resolveSymbolCallback();
                    _resolveSymbolPending = false;
                }

                return _image;
            }
        }
    }
}
