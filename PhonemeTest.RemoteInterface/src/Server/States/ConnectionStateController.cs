/*
 * Lets the remote check reachability: GET api/ConnectionState?_=1 answers online. The value of _
 * is bound but not used.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.States
{
    using System;
    using System.Web.Http;

    public class ConnectionStateController : ApiController
    {
        public static string Online = "online";
        public object Get([FromUri] Int32 _)
        {
            return Online;
        }
    }
}
