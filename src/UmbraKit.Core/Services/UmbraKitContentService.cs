/*
 * Finds the settings node among published root content through the injected query.
 */
using Umbraco.Cms.Core;

namespace UmbraKit.Core.Services;

public class UmbraKitContentService : IUmbraKitContentService
{
    private readonly IPublishedContentQuery _publishedContentQuery;

    public UmbraKitContentService(IPublishedContentQuery publishedContentQuery)
    {
        _publishedContentQuery = publishedContentQuery;
    }

    public T? GetSettings<T>() where T : class
    {
        // Gives null when no root item has the alias settings, or when the match is not a T.
        return _publishedContentQuery.ContentAtRoot().FirstOrDefault(item => item.ContentType.Alias == "settings") as T;
    }
}
