/*
 * Registered with Umbraco's container when composers run: the content service gets one instance
 * per request scope, the cache service one for the whole app.
 */
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using UmbraKit.Core.Services;

namespace UmbraKit.Core;

public class ContentComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder)
    {
        builder.Services.AddScoped<IUmbraKitContentService, UmbraKitContentService>();
        builder.Services.AddSingleton<IUmbraKitCacheService, UmbraKitCacheService>();
    }
}
