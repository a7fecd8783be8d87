/*
 * xUnit tests that drive the main form's collection picker through User.Acts, against a site
 * folder made in a fresh temp directory. xUnit builds a new instance for each test, so every test
 * gets its own site SITE1 with two SMS_Collection rows, a shown main form and a collection ID
 * seeded with OLD00001. Dispose closes that form. Pick types the server name, clicks Select... and
 * hands each modal window, in order, to the next step.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SCCMBulkListProcessor.Tests
{
    /// <summary>
    /// Picking a collection from the main form, against a site made in a temp folder
    /// </summary>
    public class CollectSelectTests : IDisposable
    {
        private readonly MainForm mainForm = new MainForm();

        public CollectSelectTests()
        {
            string sites = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(sites, "SITE1"));
            File.WriteAllLines(Path.Combine(sites, "SITE1", "SMS_Collection.csv"),
                new[] { "Name,CollectionID", "All Systems,SIT00001", "Finance Laptops,SIT00002" });
            // Process-wide, so the most recent constructor decides the site folder; this holds
            // only because tests run one at a time.
            Environment.SetEnvironmentVariable("SMS_STUB_SITES", sites);
            mainForm.Show();
            // Seeded so a test can tell an untouched box from one the picker rewrote.
            User.Find<TextBox>(mainForm, "txtCollectionID").Text = "OLD00001";
        }

        public void Dispose()
        {
            mainForm.Dispose();
        }

        private void Pick(string server, params Action<Form>[] steps)
        {
            User.Find<TextBox>(mainForm, "txtServer").Text = server;
            User.Acts(User.Find<Button>(mainForm, "btnSelectCollection").PerformClick, steps);
        }

        [Fact]
        public void SelectedCollectionIdGoesIntoTheMainForm()
        {
            Pick("SITE1", dialog =>
            {
                DataGridView grid = User.Find<DataGridView>(dialog, "grdCollections");
                // The two data lines below the header give two rows; column 0 holds the name, and
                // row 1 is Finance Laptops, whose ID SIT00002 is expected back.
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("All Systems", grid[0, 0].Value);
                grid.CurrentCell = grid[0, 1];
                User.Find<Button>(dialog, "btnSelect").PerformClick();
            });
            Assert.Equal("SIT00002", User.Find<TextBox>(mainForm, "txtCollectionID").Text);
        }

        [Fact]
        public void FailedConnectionAndCancelLeaveTheIdAsItWas()
        {
            // NOSITE has no subfolder, so connecting throws; the test expects an error box as the
            // only modal window.
            Pick("NOSITE", User.ClosesError);
            Assert.Equal("OLD00001", User.Find<TextBox>(mainForm, "txtCollectionID").Text);

            Pick("SITE1", dialog => User.Find<Button>(dialog, "btnCancel").PerformClick());
            Assert.Equal("OLD00001", User.Find<TextBox>(mainForm, "txtCollectionID").Text);
        }
    }
}
