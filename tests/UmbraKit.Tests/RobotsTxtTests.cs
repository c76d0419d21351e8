/*
 * Boots the site on a fresh SQLite file and checks robots.txt in three states: 404 with no
 * content, the stored text plus a sitemap line once an enabled robots node sits under a root
 * settings node, and an empty body once that node is disabled. Content types and nodes are created
 * through Umbraco services taken from the factory's container.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Strings;
using Xunit;
using static Umbraco.Cms.Core.Constants;

namespace UmbraKit.Tests;

public class RobotsTxtTests
{
    [Fact]
    public async Task RobotsTxtServesTheRobotsSettingsNode()
    {
        // A new GUID-named file for each run keeps every test on an empty database.
        var database = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.sqlite.db");
        await using var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
            builder.UseSetting("ConnectionStrings:umbracoDbDSN", $"Data Source={database};Foreign Keys=True"));
        var client = factory.CreateClient();

        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/robots.txt")).StatusCode);

        var services = factory.Services;
        var shortStringHelper = services.GetRequiredService<IShortStringHelper>();
        var dataTypeService = services.GetRequiredService<IDataTypeService>();
        var contentTypeService = services.GetRequiredService<IContentTypeService>();
        var contentService = services.GetRequiredService<IContentService>();
        // Publishing for all cultures ("*") after saving makes the node live for later requests.
        void Publish(IContent content)
        {
            contentService.Save(content);
            contentService.Publish(content, ["*"]);
        }

        // AllowedAsRoot lets the settings node sit at root (parent -1), which is where GetSettings
        // looks for the alias settings.
        await contentTypeService.CreateAsync(new ContentType(shortStringHelper, -1) { Alias = "settings", Name = "Settings", AllowedAsRoot = true }, Security.SuperUserKey);
        var robotsSettingsType = new ContentType(shortStringHelper, -1) { Alias = "robotsSettings", Name = "Robots Settings" };
        robotsSettingsType.AddPropertyType(new PropertyType(shortStringHelper, (await dataTypeService.GetAsync(DataTypes.Guids.CheckboxGuid))!, "status"));
        robotsSettingsType.AddPropertyType(new PropertyType(shortStringHelper, (await dataTypeService.GetAsync(DataTypes.Guids.TextareaGuid))!, "robotsTextFile"));
        await contentTypeService.CreateAsync(robotsSettingsType, Security.SuperUserKey);

        var settings = contentService.Create("Settings", -1, "settings");
        Publish(settings);
        var robotsSettings = contentService.Create("Robots", settings.Id, "robotsSettings");
        robotsSettings.SetValue("status", true);
        robotsSettings.SetValue("robotsTextFile", "User-agent: *\nDisallow: /umbraco/");
        Publish(robotsSettings);

        var response = await client.GetAsync("/robots.txt");
        Assert.Equal("text/plain", response.Content.Headers.ContentType?.MediaType);
        // The expected body is the stored text, then a sitemap line for localhost, ending in a
        // newline.
        Assert.Equal("User-agent: *\nDisallow: /umbraco/\nSitemap: http://localhost/sitemap.xml\n", await response.Content.ReadAsStringAsync());

        robotsSettings.SetValue("status", false);
        Publish(robotsSettings);

        // GetStringAsync throws on a failure status, so this also requires a success response with
        // an empty body.
        Assert.Equal(string.Empty, await client.GetStringAsync("/robots.txt"));
    }
}
