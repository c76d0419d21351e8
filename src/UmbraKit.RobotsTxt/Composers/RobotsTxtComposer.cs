/*
 * Routes /robots.txt through Umbraco to RobotsTxtController.Index. The request options mark that
 * path as a server-side request, and a pipeline filter adds a conventional controller route for it
 * during endpoint setup.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Web.Common.ApplicationBuilder;
using Umbraco.Cms.Web.Common.Routing;
using UmbraKit.Core;

namespace UmbraKit.RobotsTxt.Composers;

/// <summary>
/// This ordering runs the composer after ContentComposer, so its Configure calls are registered
/// later.
/// </summary>
[ComposeAfter(typeof(ContentComposer))]
public class RobotsTxtComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder)
    {
        // Assigning here overwrites any predicate set by an earlier configuration callback.
        builder.Services.Configure<UmbracoRequestOptions>(options => options.HandleAsServerSideRequest = request => request.Path == "/robots.txt");
        builder.Services.Configure<UmbracoPipelineOptions>(options =>
        {
            options.AddFilter(new UmbracoPipelineFilter("RobotsTxtController")
            {
                Endpoints = app => app.UseEndpoints(endpoints =>
                {
                    endpoints.MapControllerRoute("Robots Txt", "/robots.txt", new { controller = "RobotsTxt", action = "Index" });

                }),
            });
        });
    }
}
