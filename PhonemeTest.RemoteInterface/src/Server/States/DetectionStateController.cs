/*
 * Web API endpoints under api/DetectionState that forward each remote action to
 * IDetectionStateDispatchHelper. GET routes read data and texts or trigger repeat, start and
 * cancel. A POST to the bare prefix reports a pressed button.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.States
{
    using System.Web.Http;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;

    [RoutePrefix("api/DetectionState")]
    public class DetectionStateController : ApiController
    {
        private readonly IDetectionStateDispatchHelper _helper;

        public DetectionStateController(IDetectionStateDispatchHelper helper)
        {
            _helper = helper;
        }

        [HttpGet]
        [Route("getData")]
        public IDetectionData GetDetectionData()
        {
            return _helper.GetDetectionData();
        }

        [HttpGet]
        [Route("getText")]
        public IDetectionText GetDetectionText()
        {
            return _helper.GetDetectionText();
        }

        [HttpGet]
        [Route("repeat")]
        public void GetRepeat()
        {
            _helper.Repeat();
        }

        /// <summary>
        /// With the bare [Route], this action answers POST api/DetectionState. The body binds to
        /// the concrete DetectionItem, because Json.NET cannot build an interface from JSON.
        /// </summary>
        [HttpPost]
        [Route]
        public void ReportUserReaction([FromBody] DetectionItem detectionItem)
        {
            _helper.ReportUserReaction(detectionItem);
        }

        [HttpGet]
        [Route("startTest")]
        public void GetStartTest()
        {
            _helper.StartTest();
        }

        [HttpGet]
        [Route("cancel")]
        public void GetCancel()
        {
            _helper.Cancel();
        }
    }
}
