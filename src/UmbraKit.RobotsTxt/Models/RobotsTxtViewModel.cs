/*
 * Holds the robots.txt switch, its text and the sitemap URL passed to the view.
 */
namespace UmbraKit.RobotsTxt.Models;

public class RobotsTxtViewModel
{
    public bool Enabled { get; set; }

    public string RobotsTxt { get; set; } = string.Empty;

    public string SitemapFile { get; set; } = string.Empty;
}
