/*
 * Serves robots.txt as an Umbraco virtual page. Umbraco calls FindContent to pick the published
 * node for the request: the first child of the settings node whose content type alias is
 * robotsSettings. Index then reads that node, exposed as CurrentPage, into a RobotsTxtViewModel.
 * It adds a sitemap URL built from the current request and renders a fixed Razor view.
 */
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.Extensions.Logging;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Web.Common.Controllers;
using Umbraco.Extensions;
using UmbraKit.Core.Services;
using UmbraKit.RobotsTxt.Models;

namespace UmbraKit.RobotsTxt.Controllers;

public class RobotsTxtController : UmbracoPageController, IVirtualPageController
{
    private readonly ILogger<RobotsTxtController> _logger;
    private readonly IUmbraKitContentService _contentService;
    private readonly IPublishedValueFallback _publishedValueFallback;
    private readonly IUmbraKitCacheService _cacheService;
    private readonly IHttpContextAccessor _httpContextAccessor;

    public const string DefaultFileSuffix = "uncategorised";

    public RobotsTxtController(
        ILogger<RobotsTxtController> logger, 
        ICompositeViewEngine compositeViewEngine, 
        IUmbraKitContentService contentService,
        IPublishedValueFallback publishedValueFallback,
        IUmbraKitCacheService cacheService,
        IHttpContextAccessor httpContextAccessor)
        : base(logger, compositeViewEngine)
    {
        _logger = logger;
        _contentService = contentService;
        _httpContextAccessor = httpContextAccessor;
        _publishedValueFallback = publishedValueFallback;
        _cacheService = cacheService;
    }

    public IPublishedContent? FindContent(ActionExecutingContext actionExecutingContext)
    {
        var settings = _contentService.GetSettings<IPublishedContent>();

        // If either the settings node or its children are missing, this returns null instead of
        // throwing.
        if (settings == null)
            return null;

        var children = settings.Children();

        if (children == null)
            return null;
        
        // If several children share the alias, the first in child order wins.
        return children.FirstOrDefault(item => item.ContentType.Alias == "robotsSettings");
    }


    [HttpGet]
    public IActionResult Index()
    {
        var viewModel = new RobotsTxtViewModel();

        // Without a current page, the model keeps its defaults: disabled, with empty text and an
        // empty sitemap URL.
        if (this.CurrentPage != null)
        {
            var currentSiteScheme = _httpContextAccessor.HttpContext?.Request.Scheme;
            var currentSiteHost = _httpContextAccessor.HttpContext?.Request.Host.ToString().ToLowerInvariant();
            string sitemapUrl = currentSiteScheme + "://" + currentSiteHost + "/sitemap.xml";

            // A missing or empty status value leaves the file disabled.
            viewModel.Enabled = CurrentPage.HasValue("status") ? CurrentPage.Value<bool>("status", defaultValue: false) : false;

            // Null text also becomes empty, so the model's string is never null.
            viewModel.RobotsTxt = CurrentPage.HasValue("robotsTextFile")
                ? CurrentPage.Value<string?>("robotsTextFile") ?? string.Empty
                : string.Empty;
            viewModel.SitemapFile = sitemapUrl;
        }

        return View("~/Views/RobotsTxt.cshtml", viewModel);
    }
}
