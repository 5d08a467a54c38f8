/*
 * Reads and writes user settings as key=value lines in a text file, by default under the local
 * application data folder. Load starts from a fresh UserSettings and overrides only fields whose
 * key is known and whose value parses, clamping dim and y with the same helpers Save applies
 * before writing. I/O and access errors are swallowed on both paths, so Load falls back to what it
 * has so far and Save returns without signalling failure.
 */
using System;
using System.Globalization;
using System.IO;

namespace DorsaLor.TouchGuard
{
    internal sealed class UserSettingsStore
    {
        private readonly string _path;

        internal UserSettingsStore()
            : this(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "DorsaLor",
                "TouchGuard",
                "settings.ini"))
        {
        }

        /// <summary>
        /// The path is taken as given and is not checked until Load or Save touches it.
        /// </summary>
        internal UserSettingsStore(string path)
        {
            _path = path;
        }

        internal UserSettings Load()
        {
            UserSettings settings = new UserSettings();
            try
            {
                if (!File.Exists(_path))
                {
                    return settings;
                }

                foreach (string line in File.ReadAllLines(_path))
                {
                    // A separator at index 0 would give an empty key and -1 means no '=', so both
                    // kinds of line are skipped; the value may itself contain '=' because only the
                    // first one splits.
                    int separator = line.IndexOf('=');
                    if (separator <= 0)
                    {
                        continue;
                    }

                    string key = line.Substring(0, separator).Trim();
                    string value = line.Substring(separator + 1).Trim();
                    int intValue;
                    bool boolValue;
                    float floatValue;

                    // Numbers use the invariant culture so a file reads back the same under any
                    // locale, e.g. y=0.5 never depends on a comma decimal separator. A repeated
                    // key overwrites the earlier one because lines apply in order, and a value
                    // that fails to parse leaves the previous setting.
                    if (key == "dim" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                    {
                        settings.DimPercent = GuardSettings.ClampDimPercent(intValue);
                    }
                    else if (key == "right" && bool.TryParse(value, out boolValue))
                    {
                        settings.ControllerOnRight = boolValue;
                    }
                    else if (key == "y" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                    {
                        settings.ControllerYFraction = ControllerGeometry.ClampFraction(floatValue);
                    }
                    else if (key == "screen")
                    {
                        // The screen name is kept as plain text, and an empty value is stored as
                        // empty.
                        settings.ScreenDeviceName = value;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            return settings;
        }

        internal void Save(UserSettings settings)
        {
            try
            {
                string folder = Path.GetDirectoryName(_path);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // The whole file is rewritten in this fixed order; bool writes True or False,
                // which bool.TryParse in Load accepts.
                string[] lines = new string[]
                {
                    "dim=" + GuardSettings.ClampDimPercent(settings.DimPercent).ToString(CultureInfo.InvariantCulture),
                    "right=" + settings.ControllerOnRight.ToString(CultureInfo.InvariantCulture),
                    "y=" + ControllerGeometry.ClampFraction(settings.ControllerYFraction).ToString(CultureInfo.InvariantCulture),
                    "screen=" + SanitizeSingleLine(settings.ScreenDeviceName)
                };
                File.WriteAllLines(_path, lines);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Strips CR and LF so the screen name stays on its own line; a newline inside it would
        /// start an extra line that Load reads as a separate key. Null becomes empty.
        /// </summary>
        private static string SanitizeSingleLine(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return value.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
    }
}
