/*
 * Empty cache service, registered as a singleton behind its interface.
 */
namespace UmbraKit.Core.Services;

public class UmbraKitCacheService : IUmbraKitCacheService
{
}
