/*
 * Builds the console program's three input files in a fresh temporary folder and runs the built
 * Map_creator.exe there under mono. It feeds the program answers on standard input, then checks
 * the map/index.html and need_towns.txt it writes. User and Post write pipe-separated lines with
 * the login, and for users the town, at fixed field positions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace MapCreator.Tests
{
    /// <summary>
    /// The console program Map_creator, run as its README says on input files made here.
    /// </summary>
    public class UsersMapTests
    {
        /// <summary>
        /// Writes 28 fields with the login at index 0 and the town at index 12; the others are
        /// empty strings.
        /// </summary>
        static string User(string login, string town)
        {
            var fields = new string[28];
            fields[0] = login;
            fields[12] = town;
            return string.Join("|", fields.Select(f => f ?? ""));
        }

        static string Post(string login)
        {
            // Eight fields with the login at index 6.
            return string.Join("|", "1", "2", "3", "4", "5", "6", login, "text");
        }

        [Fact]
        public void ListsUsersOverThePostLimitUnderTheirTownAndTheMissingTowns()
        {
            // The program's own build folder: bin/<configuration>/net48 of its project.
            var testFolder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            // The test runs from bin/<configuration>/net48, so the parent folder's name is the
            // configuration, for example Debug.
            string configuration = testFolder.Parent.Name;
            DirectoryInfo root = testFolder;
            while (!File.Exists(Path.Combine(root.FullName, "MapCreator.slnx"))) root = root.Parent;
            string build = Path.Combine(root.FullName, "Map_creator", "bin", configuration, "net48");

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "map"));
            // The program is copied next to its input files, and the map subfolder is created
            // beforehand for index.html.
            File.Copy(Path.Combine(build, "Map_creator.exe"), Path.Combine(folder, "Map_creator.exe"));
            File.WriteAllLines(Path.Combine(folder, "users.txt"), new[]
                { User("anna", "Москва"), User("boris", "москва"), User("vera", "Тверь"), User("gleb", "Омск"), User("ida", "Ек") }, Encoding.UTF8);
            // Posts per user are anna 3, boris 1, vera 4, gleb 5 and ida 5.
            File.WriteAllLines(Path.Combine(folder, "forump.txt"), Enumerable.Repeat(Post("anna"), 3)
                .Concat(new[] { Post("boris") }).Concat(Enumerable.Repeat(Post("vera"), 4))
                .Concat(Enumerable.Repeat(Post("gleb"), 5)).Concat(Enumerable.Repeat(Post("ida"), 5)), Encoding.UTF8);
            // The lines alternate a town name and its coordinates, and no user lives in Казань.
            File.WriteAllLines(Path.Combine(folder, "all_towns.txt"), new[] { "Москва", "100,200,10", "Тверь", "50,60,5", "Казань", "1,2,3" }, Encoding.UTF8);

            var start = new ProcessStartInfo("mono", "Map_creator.exe")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            // MONO_IOMAP set to all makes mono match file paths without regard to case, and LANG
            // gives a UTF-8 locale.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["LANG"] = "C.UTF-8";
            using (Process process = Process.Start(start))
            {
                // UTF8Encoding(false) writes no byte-order mark, so the program's first input is
                // "2".
                var input = new StreamWriter(process.StandardInput.BaseStream, new UTF8Encoding(false));
                // With 2 as the limit, anna's 3 and vera's 4 posts pass and boris's 1 does not;
                // нет and an empty line answer the next prompts.
                input.Write("2\nнет\n\n");
                input.Close();
                // The output is read to the end before waiting, so a full output pipe cannot block
                // the program from exiting.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Contains("Омск", output);
            }

            string html = File.ReadAllText(Path.Combine(folder, "map", "index.html"), Encoding.UTF8);
            Assert.Contains("<area shape=\"circle\" coords=\"100,200,10\" title=\"anna\"", html);
            Assert.Contains("<area shape=\"circle\" coords=\"50,60,5\" title=\"vera\"", html);
            Assert.DoesNotContain("boris", html);
            Assert.DoesNotContain("1,2,3", html);
            // Only Омск is listed, written with a \r\n line ending.
            Assert.Equal("Омск\r\n", File.ReadAllText(Path.Combine(folder, "need_towns.txt"), Encoding.UTF8));
        }
    }
}
