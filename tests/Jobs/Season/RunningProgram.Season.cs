using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Model.Event;
using Model.Event.Enum;

namespace Tests.Start
{
    // What the season jobs need from the running program: a device prepared as a player left it,
    // and taps that wait for what they bring up.
    internal sealed partial class RunningProgram
    {
        public static string NewDataHome() => Path.Combine(Path.GetTempPath(), "brivivel-season-" + Guid.NewGuid().ToString("N"));

        /// <summary>A device on which the tutorial match was played before (SystemSetting.xml).</summary>
        public static void PlayedTutorial(string dataHome)
        {
            var setting = (SystemSetting)Activator.CreateInstance(typeof(SystemSetting), true);
            setting.PlayedTutorialGame = true;
            WriteFile(Path.Combine(dataHome, "Brivivel", "SystemSetting.xml"), setting.Save());
        }

        /// <summary>
        /// A career in slot 1 that the app opens at start (Application.Properties LoadDataNo): a new
        /// career whose first captain is chosen, changed by <paramref name="change"/>.
        /// </summary>
        public static EVManager SaveCareer(string dataHome, Action<EVManager> change, Dictionary<string, object> properties = null)
        {
            PlayedTutorial(dataHome);
            var manager = EVManager.Instance.ChangeNewInstance();
            manager.IsScenarioMode = true;
            manager.ExecuteSelectEvent(SelectEventKind.NextCaptain, 0);
            change?.Invoke(manager);
            WriteFile(Path.Combine(dataHome, "Brivivel", "SaveData1.xml"), manager.Save());
            properties = properties ?? new Dictionary<string, object>();
            properties["LoadDataNo"] = 1;
            SetProperties(dataHome, properties);
            return manager;
        }

        /// <summary>The app's Application.Properties, as the device keeps them.</summary>
        public static void SetProperties(string dataHome, Dictionary<string, object> properties)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, properties);
                WriteFile(Path.Combine(dataHome, "BrivivelDroid", "PropertyStore.forms"), stream.ToArray());
            }
        }

        /// <summary>The career the app saved in slot 1.</summary>
        public static EVManager SavedCareer(string dataHome) =>
            EVManager.Instance.GetEVManager(File.ReadAllBytes(Path.Combine(dataHome, "Brivivel", "SaveData1.xml")));

        private static void WriteFile(string path, byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>Taps the text (or "X Y") and waits for the screen that shows <paramref name="shows"/>.</summary>
        public string Tap(string target, string shows)
        {
            this.Send("tap " + target);
            return this.WaitForScreen(shows);
        }

        /// <summary>Taps the target until a screen shows the text (a tap may change nothing on the screen).</summary>
        public string TapUntil(string target, string shows, int most = 15) => this.TapUntil(target, s => s.Contains(shows), most);

        public string TapUntil(string target, Func<string, bool> shows, int most = 15)
        {
            for (var i = 0; i < most; i++)
            {
                this.Send("tap " + target);
                // The screens the tap brings up come at once, then one after another while something moves.
                for (var screen = this.NextScreen(TimeSpan.FromSeconds(1)); screen != null; screen = this.NextScreen(TimeSpan.FromMilliseconds(300)))
                {
                    if (shows(screen)) return screen;
                }
            }

            throw new TimeoutException($"{most} taps on {target} showed no such screen");
        }

        /// <summary>The story's choice buttons stand in the middle of the screen.</summary>
        public static bool ShowsChoice(string screen) => Regex.IsMatch(screen, "SoundButton \"[^\"]+\" \\(240,");

        /// <summary>The story box (the season screen's bottom text) is closed.</summary>
        public static bool StoryClosed(string screen) => !screen.Contains("(50,330 780x140)");

        // The next screen printed within the time, or null.
        private string NextScreen(TimeSpan wait)
        {
            var screen = new StringBuilder();
            var end = DateTime.UtcNow + wait;
            while (_Lines.TryTake(out var line, end - DateTime.UtcNow < TimeSpan.Zero ? TimeSpan.Zero : end - DateTime.UtcNow))
            {
                if (line == "--- screen ---") screen.Clear();
                else if (line.Length > 0) screen.AppendLine(line);
                else return screen.ToString();
                end = DateTime.UtcNow + TimeSpan.FromSeconds(10);
            }

            return null;
        }
    }
}
