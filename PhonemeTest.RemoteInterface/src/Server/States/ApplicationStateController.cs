/*
 * Web API endpoint on the conventional route. GET api/ApplicationState?info=x stores x as the
 * connected tablet info and returns the application state as text.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.States
{
    using System.Web.Http;
    using Norlebex.PhonemeTest.RemoteInterface.Server.Common;

    public class ApplicationStateController : ApiController
    {
        private readonly IApplicationStateDispatcherHelper _helper;

        public ApplicationStateController(IApplicationStateDispatcherHelper helper)
        {
            _helper = helper;
        }

        public string Get([FromUri]string info)
        {
            var applicationState = _helper.GetApplicationState(info);
            return applicationState.ToString();
        }
    }
}
