/*
 * Web API endpoints under api/DistinctionState that forward remote actions to
 * IDistinctionStateDispatchHelper. GET routes fetch data and texts or trigger training, test,
 * repeat and cancel. A POST to the bare prefix reports a pressed button. The void trigger actions
 * answer with no content.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.States
{
    using System.Web.Http;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;

    [RoutePrefix("api/DistinctionState")]
    public class DistinctionStateController : ApiController
    {
        private readonly IDistinctionStateDispatchHelper _helper;

        public DistinctionStateController(IDistinctionStateDispatchHelper helper)
        {
            _helper = helper;
        }

        [HttpGet]
        [Route("getData")]
        public IDistinctionData GetDistinctionData()
        {
            return _helper.GetDistinctionData();
        }

        [HttpGet]
        [Route("getText")]
        public IDistinctionText GetDistinctionText()
        {
            return _helper.GetDistinctionText();
        }

        /// <summary>
        /// The body binds to the concrete DistinctionItem, for example POST api/DistinctionState
        /// with the item as JSON, and is passed on as an IDistinctionItem.
        /// </summary>
        [HttpPost]
        [Route]
        public void ReportUserReaction([FromBody] DistinctionItem distinctionItem)
        {
            _helper.ReportUserReaction(distinctionItem);
        }


        /// <summary>
        /// Trigger routes use GET, so GET api/DistinctionState/startTraining simply calls
        /// StartTraining on the helper.
        /// </summary>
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
        [Route("repeat")]
        public void GetRepeat()
        {
            _helper.Repeat();
        }

        [HttpGet]
        [Route("cancel")]
        public void GetCancel()
        {
            _helper.Cancel();
        }
    }
}
