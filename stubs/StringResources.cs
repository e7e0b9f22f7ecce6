// Stand-in for the program's hidden-string table, which is not part of this source. It decodes
// nothing: each id gives the placeholder "about:" + id, a valid absolute URI (FormMain loads id 2528
// in the browser pane).
namespace FileServer;

internal static class StringResources
{
    public static string v10buyTtN7(int id)
    {
        return "about:" + id;
    }
}
