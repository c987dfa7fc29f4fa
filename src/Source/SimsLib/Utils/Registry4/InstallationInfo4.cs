/*
 * Reads the Sims 4 base game and its packs from the local machine's registry. The constructor
 * searches SOFTWARE\Maxis in the 32-bit view and then the 64-bit view. It keeps each subkey whose
 * name begins with "The Sims 4" and that has a string "Install Dir" value. It then picks the base
 * game out of that list by its exact name.
 */
namespace S3ToolKit.Utils.Registry4
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;

    /// <summary>
    /// An installed game or pack, as the registry lists it
    /// </summary>
    public class InstalledGameEntry4
    {
        public string RegistryName { get; private set; }
        public string InstallDir { get; private set; }

        public InstalledGameEntry4(string RegistryName, string InstallDir)
        {
            this.RegistryName = RegistryName;
            this.InstallDir = InstallDir;
        }
    }

    /// <summary>
    /// The Sims 4 installations found under HKLM\SOFTWARE\Maxis, 32-bit view first
    /// </summary>
    public class InstallationInfo4
    {
        public List<InstalledGameEntry4> Packs { get; private set; }
        public InstalledGameEntry4 BaseGame { get; private set; }

        public InstallationInfo4()
        {
            Packs = new List<InstalledGameEntry4>();
            foreach (RegistryView View in new[] { RegistryView.Registry32, RegistryView.Registry64 })
            {
                using (RegistryKey Maxis = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, View).OpenSubKey(@"SOFTWARE\Maxis"))
                {
                    if (Maxis == null)
                    {
                        continue;
                    }
                    // The Packs check skips names already added from the 32-bit view, so a game
                    // listed in both views is kept once, with its 32-bit Install Dir. A name whose
                    // 32-bit key had no string Install Dir can still be added from the 64-bit
                    // view.
                    foreach (string Name in Maxis.GetSubKeyNames().Where(i => i.StartsWith("The Sims 4") && !Packs.Any(p => p.RegistryName == i)))
                    {
                        using (RegistryKey Game = Maxis.OpenSubKey(Name))
                        {
                            string InstallDir = Game == null ? null : Game.GetValue("Install Dir") as string;
                            if (InstallDir != null)
                            {
                                Packs.Add(new InstalledGameEntry4(Name, InstallDir));
                            }
                        }
                    }
                }
            }
            // BaseGame is null when no key is named exactly "The Sims 4". Packs also holds the
            // base game's own entry.
            BaseGame = Packs.FirstOrDefault(i => i.RegistryName == "The Sims 4");
        }
    }
}
