/*
 * Showing the window sets its title and produces exactly one "File not exist." message, since its
 * default path is missing.
 */
using Xunit;

namespace TestRvConverter.Tests
{
    public class WindowTests
    {
        [Fact]
        public void Loading_the_window_reports_its_default_path_missing()
        {
            using (var window = new Window())
            {
                var texts = Dialogs.Answer(() => window.Form.Show());

                Assert.Equal("TestRvConverterDLL", window.Form.Text);
                Assert.Equal(new[] { "File not exist." }, texts);
            }
        }
    }
}
