using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

// The forms share Application.OpenForms, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SCCMBulkListProcessor.Tests
{
    /// <summary>
    /// Acts as the user on modal windows, from a Forms Timer started before the modal call
    /// </summary>
    static class User
    {
        /// <summary>
        /// Runs showModal while each step in turn gets the newest modal window, a dialog or a message box.
        /// A window still open after the last step is closed and fails the test, so that no test hangs.
        /// </summary>
        public static void Acts(Action showModal, params Action<Form>[] steps)
        {
            Exception failure = null;
            int done = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                    if (!top.Modal)
                    {
                        return;
                    }
                    try
                    {
                        Assert.True(done < steps.Length, "Left open: " + top.Text);
                        steps[done++](top);
                    }
                    catch (Exception e)
                    {
                        failure = failure ?? e;
                        top.Close();
                    }
                };
                timer.Start();
                showModal();
            }
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            Assert.Equal(steps.Length, done);
        }

        /// <summary>
        /// Closes an "Error Encountered" message box
        /// </summary>
        public static void ClosesError(Form messageBox)
        {
            Assert.Equal("Error Encountered", messageBox.Text);
            messageBox.Close();
        }

        /// <summary>
        /// Finds a control of a form by its designer name
        /// </summary>
        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }
    }
}
