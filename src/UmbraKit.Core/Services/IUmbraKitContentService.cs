/*
 * Contract for fetching the root settings node as a requested type.
 */
namespace UmbraKit.Core.Services;

public interface IUmbraKitContentService
{
    T? GetSettings<T>() where T : class;
}
