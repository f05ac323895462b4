using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Input;
using System.Windows.Media;
using ZXing;
using ZXing.Common;
using ZXing.Presentation;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.ApplicationServices.Settings;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class ConnectionLinkService : IConnectionLinkService
    {
        private readonly IViewsController _viewsController;
        private Geometry _encodedBarcodeGeometry;
        private readonly string _addressAndPort;

        public ConnectionLinkService(IViewsController viewsController, IGlobalSettings globalSettings)
        {
            globalSettings.ArgumentNotNull("globalSettings");
            _viewsController = viewsController.ArgumentNotNull("viewsController");

            LinkForSecondScreenTabletCommand = new Command(LinkForSecondScreenTabletCommandExecute);
            CancelCommand = new Command(CancelCommandExecute);


            string myIP = String.Empty;
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());

            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    myIP = ip.ToString();
                }
            }


            _addressAndPort = "http://" + myIP + ":" + globalSettings.SecondScreenTabletPortNumber;

            EncodeFile(_addressAndPort);
        }

        public ICommand LinkForSecondScreenTabletCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public string AddressAndPort
        {
            get { return _addressAndPort; }
        }

        public Geometry EncodedBarcodeGeometry
        {
            get { return _encodedBarcodeGeometry; }
        }

        private void LinkForSecondScreenTabletCommandExecute(object obj)
        {
            _viewsController.ShowOverlay(OverlayType.LinkForSecondScreenTablet, this);
        }

        private void CancelCommandExecute(object obj)
        {
            _viewsController.HideOverlay();
        }

        /// <summary>
        /// Any encoding failure leaves EncodedBarcodeGeometry null instead of throwing from the
        /// constructor, so users of the geometry have to handle a missing code.
        /// </summary>
        private void EncodeFile(string content)
        {
            _encodedBarcodeGeometry = null;

            try
            {
                //Configure encoding options
                var barcodeWriter = new BarcodeWriterGeometry
                {
                    Format = BarcodeFormat.QR_CODE,
                    Options = new EncodingOptions
                    {
                        Height = 200,
                        Width = 200,
                        Margin = 0
                    }
                };

                var codeImg = barcodeWriter.Write(content);

                _encodedBarcodeGeometry = codeImg;
            }
            catch
            {
                _encodedBarcodeGeometry = null;
            }
        }
    }
}
