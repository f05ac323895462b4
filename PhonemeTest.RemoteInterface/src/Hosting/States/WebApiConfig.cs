/*
 * Builds the Web API configuration for the remote interface: attribute routes plus a conventional
 * api/{controller}/{id} route, controllers resolved from the given container, CORS open to any
 * origin, header and method, and JSON as the only formatter. The configuration is initialized
 * before it is added to the OWIN pipeline.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Hosting.States
{
    using System.Net.Http.Formatting;
    using System.Web.Http;
    using System.Web.Http.Cors;
    using Owin;
    using Norlebex.Core.IoC;
    using Norlebex.PhonemeTest.RemoteInterface.Server.States;
    using Newtonsoft.Json;

    public class WebApiConfig
    {
        #region public methods

        public static void ConfigureAndUseWebApi(IAppBuilder appBuilder, IDependencyInjectionContainer rootContainer)
        {
            var httpConfiguration = new HttpConfiguration();
            httpConfiguration.MapHttpAttributeRoutes();
            httpConfiguration.Routes.MapHttpRoute(
                "DefaultApi",
                "api/{controller}/{id}",
                new { id = RouteParameter.Optional });

            httpConfiguration.DependencyResolver = new WebApiDependencyResolver(rootContainer);
            httpConfiguration.EnableCors(new EnableCorsAttribute("*", "*", "*"));

            JsonMediaTypeFormatter jsonFormatter = httpConfiguration.Formatters.JsonFormatter;
            // None stops Json.NET from writing $id/$ref markers, so clients receive plain objects.
            jsonFormatter.SerializerSettings.PreserveReferencesHandling = PreserveReferencesHandling.None;

            // With the XML formatter removed, responses come back as JSON whatever the Accept
            // header asks for.
            httpConfiguration.Formatters.Remove(httpConfiguration.Formatters.XmlFormatter);

            // Builds the attribute routes now rather than on the first request.
            httpConfiguration.EnsureInitialized();
            appBuilder.UseWebApi(httpConfiguration);
        }
        #endregion
    }
}
