/*
 * Checks that showing FormMain builds one tab control with the four forms in order, adds a browser
 * pane, and changes the global ServicePointManager settings.
 */
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace FileServer.Tests;

public class FormMainTests
{
    [Fact]
    public void LoadEmbedsTheFourFormsAsTabsAndSetsTheConnectionSettings()
    {
        using var form = new FormMain();
        form.Show();

        var tabs = form.Controls.OfType<TabControl>().Single();
        // Single throws unless each tab page holds exactly one control.
        var pages = tabs.TabPages.Cast<TabPage>().Select(page => page.Controls.Cast<Control>().Single()).ToArray();
        Assert.Collection(pages,
            control => Assert.IsType<Bs2AServer>(control),
            control => Assert.IsType<A2BsServer>(control),
            control => Assert.IsType<FormUnzip>(control),
            control => Assert.IsType<FormMySQL>(control));
        Assert.Single(form.Controls.OfType<WebBrowser>());
        Assert.Equal(65535, ServicePointManager.DefaultConnectionLimit);
        Assert.False(ServicePointManager.Expect100Continue);
    }
}
