/*
 * Empty Windows Forms window that adds no members to Form.
 */
using System.Windows.Forms;

namespace FileServer;

public class FormMySQL : Form
{
}
