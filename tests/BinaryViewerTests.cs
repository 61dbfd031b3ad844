/*
 * Checks that both programs open the binary viewer from a grid cell. In program one, PNG bytes
 * show the picture's size and hash; in program two, short Base64 text reports its byte count. The
 * V2 alias keeps program two's types apart from program one's. Both tests reuse the modal-window
 * helper of BlobViewerTests to read the viewer's label and close it.
 */
extern alias V2;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class BinaryViewerTests
    {
        // Adds a query tab (as connecting does), clicks the only cell of the main form's grid and
        // returns the text of the viewer it opens. The column is typed object: Mono's grid makes no
        // column for a byte[] one.
        private static string ClickCell(Form main, string tab, string grid, string handler, object value)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var table = new DataTable();
            table.Columns.Add("d", typeof(object));
            table.Rows.Add(value);
            // The tab method takes one parameter, so the null goes inside an array. The two
            // programs' grid fields and click handlers differ only in name.
            main.GetType().GetMethod(tab, flags).Invoke(main, new object[] { null });
            var dgv = (DataGridView)main.GetType().GetField(grid, flags).GetValue(main);
            dgv.DataSource = table;
            string text = null;
            BlobViewerTests.Modal(() => main.GetType().GetMethod(handler, flags).Invoke(main, new object[] { dgv, new DataGridViewCellEventArgs(0, 0) }),
                viewer => { text = viewer.Controls.OfType<Label>().Single().Text; viewer.Close(); });
            return text;
        }

        [Fact]
        public void ProgramOneShowsPictureCell()
        {
            var stream = new MemoryStream();
            using (var bitmap = new Bitmap(37, 23))
                bitmap.Save(stream, ImageFormat.Png);
            byte[] png = stream.ToArray();
            // The hash is uppercase hex with no dashes. The viewer text is expected to hold its
            // first ten digits as two groups of five joined by a dash.
            string hash = BitConverter.ToString(SHA1.Create().ComputeHash(png)).Replace("-", "");
            using (var main = new Net2Query.View.MainForm())
            {
                string text = ClickCell(main, "AddNewTab", "dgvQueryResult", "dgvQueryResult_CellClick", png);
                Assert.StartsWith("37 x 23 pixels", text);
                Assert.Contains(hash.Substring(0, 5) + "-" + hash.Substring(5, 5), text);
            }
        }

        [Fact]
        public void ProgramTwoSaysBase64TextIsNoPicture()
        {
            using (var main = new V2::BlobViewer.MainForm())
                Assert.Equal("The 3 bytes are no picture", ClickCell(main, "GetOrAddQueryTab", "resultsGrid", "resultsGrid_CellContentClick", "AQID"));
        }
    }
}
