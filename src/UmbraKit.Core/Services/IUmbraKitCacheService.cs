/*
 * Declares an empty contract for the cache service, with no members.
 */
namespace UmbraKit.Core.Services;

public interface IUmbraKitCacheService
{
}
