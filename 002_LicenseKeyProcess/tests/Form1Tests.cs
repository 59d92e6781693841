/*
 * xUnit tests drive Form1 as the program shows it. Run_In_Folder makes a temporary folder the
 * current directory and returns the list box lines, which the refusal tests compare to error
 * messages. Other tests click the close button and round-trip a date string through Form1's
 * encrypt and decrypt helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using License_Key_Process;
using Xunit;

// Form1 reads the process's current directory, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace License_Key_Process_CASL87.Tests
{
    public class Form1Tests
    {
        // Shows Form1 as Program does, with a fresh folder holding the given files as the
        // current directory, and returns the lines of its list box.
        static string[] Run_In_Folder(params string[] fileNames)
        {
            // A random name gives each run its own empty folder, so only the files listed here
            // exist when Form1 looks.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (string name in fileNames)
            {
                File.WriteAllBytes(Path.Combine(folder, name), new byte[] { 1, 2, 3, 4 });
            }
            string previous = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                using (Form1 form = new Form1())
                {
                    form.Show();
                    // Single fails the test unless the form has exactly one list box.
                    ListBox list = form.Controls.OfType<ListBox>().Single();
                    return list.Items.Cast<object>().Select(item => item.ToString()).ToArray();
                }
            }
            finally
            {
                // Restoring in finally runs even when Form1 or Single throws, so later tests never
                // start in the deleted folder.
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void No_License_File_Is_Refused()
        {
            Assert.Equal(new[] { "Error.", "Cannot find the license file." }, Run_In_Folder());
        }

        [Fact]
        public void License_File_Without_Valid_Dat_Is_Refused()
        {
            Assert.Equal(new[] { "Error.", "Cannot find the valid.dat." },
                Run_In_Folder(Form1.FREE_LICENSE_FILE_NAME_TXT));
        }

        [Fact]
        public void Close_Button_Closes_The_Form()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                form.Controls.OfType<Button>().Single().PerformClick();
                // A closed form shown without ShowDialog is disposed, so IsDisposed shows the
                // click closed it.
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void Date_Survives_Encryption()
        {
            // ToShortDateString follows the current culture, but both sides compare the same
            // string, so the round trip holds in any culture.
            string date = new DateTime(2026, 12, 14).ToShortDateString();
            string encrypted = Form1.EncryptString(date, Form1.PASSWORD_DATE);

            Assert.NotEqual(date, encrypted);
            Assert.Equal(date, Form1.DecryptString(encrypted, Form1.PASSWORD_DATE));
        }
    }
}
