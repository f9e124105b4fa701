using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsTheTitleWhoseStartButtonOpensTheSaveSlotsAndQuitEndsTheProgram()
        {
            var dataHome = Path.Combine(Path.GetTempPath(), "brivivel-start-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var program = new RunningProgram(dataHome))
                {
                    var title = program.WaitForScreen("SoundButton \"始めから\"");
                    Assert.Contains("Label \"Version 0.9.16 (ベータ版)\"", title);
                    Assert.Contains("SoundButton \"続きから\"", title);

                    program.Send("tap 始めから");
                    var slots = program.WaitForScreen("SoundButton \"ノーマルモードで開始\"");
                    Assert.Equal(5, slots.Split('\n').Count(l => l.StartsWith("GradientLabel \"データがありません。\"")));

                    program.Send("quit");
                    Assert.True(program.WaitForExit());
                    Assert.Equal(0, program.ExitCode);
                }
                // Quitting puts the app to sleep first, which keeps Application.Properties for the next start.
                Assert.True(File.Exists(Path.Combine(dataHome, "BrivivelDroid", "PropertyStore.forms")));
            }
            finally
            {
                if (Directory.Exists(dataHome)) Directory.Delete(dataHome, true);
            }
        }
    }
}
