/*
 * Web API endpoints under api/RecognitionState that forward remote actions to
 * IRecognitionStateDispatchHelper. Besides fetching data and texts and triggering repeat,
 * training, test and cancel, it accepts a pressed item by POST. It also offers a notRecognized GET
 * that reports one fixed item.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.States
{
    using System.Web.Http;
    using Norlebex.PhonemeTest.Domain;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;

    [RoutePrefix("api/RecognitionState")]
    public class RecognitionStateController : ApiController
    {
        private readonly IRecognitionStateDispatchHelper _helper;

        public RecognitionStateController(IRecognitionStateDispatchHelper helper)
        {
            _helper = helper;
        }

        [HttpGet]
        [Route("getData")]
        public IRecognitionData GetRecognitionData()
        {
            return _helper.GetRecognitionData();
        }

        [HttpGet]
        [Route("getText")]
        public IRecognitionText GetRecognitionText()
        {
            return _helper.GetRecognitionText();
        }

        /// <summary>
        /// POST api/RecognitionState with a JSON RecognitionItem body. The concrete type is what
        /// lets the body deserialize.
        /// </summary>
        [HttpPost]
        [Route]
        public void ReportUserReaction([FromBody] RecognitionItem recognitionItem)
        {
            _helper.ReportUserReaction(recognitionItem);
        }

        [HttpGet]
        [Route("notRecognized")]
        public void GetNotRecognized()
        {
            // Builds the item on the server and reuses the POST path. GET
            // api/RecognitionState/notRecognized therefore has the same effect as posting an item
            // whose LogatomeType is A_a.
            _helper.ReportUserReaction(new RecognitionItem() { LogatomeType = LogatomeType.A_a });
        }

        [HttpGet]
        [Route("repeat")]
        public void GetRepeat()
        {
            _helper.Repeat();
        }

        [HttpGet]
        [Route("startTraining")]
        public void GetStartTraining()
        {
            _helper.StartTraining();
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
