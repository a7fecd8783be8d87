/*
 * xUnit tests that open the log viewer as the main form does, on a log written to a random temp
 * path, and drive it through User.Acts. The constructor fixes the culture to en-GB, so the dates
 * written into each log are formatted the way the viewer is expected to match them. The first test
 * covers filtering by date, the show-all toggle and word wrap. The second covers a date with no
 * lines and a log file that is missing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SCCMBulkListProcessor.Tests
{
    /// <summary>
    /// The log viewer as the main form opens it, on a log written to a temp folder
    /// </summary>
    public class LogFileOutputTests
    {
        /// <summary>
        /// A random name that does not exist yet; each test writes it before viewing, and the
        /// second test deletes it to reach the missing-file case.
        /// </summary>
        private readonly string logPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string today;
        private readonly string otherDay;

        public LogFileOutputTests()
        {
            // The short-date form that the program's String1 resource names
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            today = DateTime.Today.ToShortDateString();
            // In en-GB this formats as 12/11/2020, a past date whose lines fall outside today's
            // filter.
            otherDay = new DateTime(2020, 11, 12).ToShortDateString();
        }

        private void View(params Action<Form>[] steps)
        {
            User.Acts(() => new LogFileOutput(logPath, DateTime.Now.ToString()).ShowDialog(), steps);
        }

        [Fact]
        public void ShowsTheDatesLinesThenTheWholeLogThenFiltersAgain()
        {
            File.WriteAllLines(logPath, new[] { today + " 09:00:01 Started", otherDay + " 10:00:00 Older", today + " 09:00:05 Finished" });
            View(viewer =>
            {
                TextBox output = User.Find<TextBox>(viewer, "txtLogOutputBox");
                CheckBox showAll = User.Find<CheckBox>(viewer, "chkShowAll");
                DateTimePicker date = User.Find<DateTimePicker>(viewer, "dtpStartDate");
                // Only the two lines that start with today's date are shown, in file order, each
                // ending in CRLF.
                Assert.Equal(today + " 09:00:01 Started\r\n" + today + " 09:00:05 Finished\r\n", output.Text);

                showAll.Checked = true;
                Assert.Contains("Older", output.Text);
                Assert.Contains("Finished", output.Text);
                // Showing the whole log disables the date picker; unchecking it below enables the
                // picker again.
                Assert.False(date.Enabled);

                showAll.Checked = false;
                // Changing the date refilters the log, so 12 November 2020 picks out only the
                // Older line.
                date.Value = new DateTime(2020, 11, 12);
                Assert.Equal(otherDay + " 10:00:00 Older\r\n", output.Text);
                Assert.True(date.Enabled);

                User.Find<CheckBox>(viewer, "chkWrapText").Checked = true;
                Assert.True(output.WordWrap);
                User.Find<Button>(viewer, "btnCloseLog").PerformClick();
            });
        }

        [Fact]
        public void DateWithNoLinesAndMissingFileAreReported()
        {
            File.WriteAllLines(logPath, new[] { otherDay + " 10:00:00 Older" });
            View(viewer =>
            {
                // The only line is dated otherDay, so today's filter finds nothing and the message
                // names today's date.
                Assert.Equal("No log data was found occuring on " + today, User.Find<TextBox>(viewer, "txtLogOutputBox").Text);
                viewer.Close();
            });

            // With the file gone, each load is expected to raise an error box, and ClosesError
            // checks its title before closing it.
            File.Delete(logPath);
            // Opening loads the log twice: once as the date is set, once more after it
            View(User.ClosesError, User.ClosesError, viewer => viewer.Close());
        }
    }
}
