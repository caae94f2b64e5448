/*
 * Reads a user list, a post list and a town table from files beside the executable, and counts
 * each user's posts by login. It then writes an HTML image map in which each known town becomes a
 * clickable circle, titled with the logins of users from that town whose post count passed a
 * limit. The town table is read as alternating lines, a name followed by its area coords, and is
 * kept in the static city array that the lookup helpers share. Towns of users that match no table
 * entry are saved to need_towns.txt. Fields are split on '|': field 6 of a post is its login, and
 * fields 0 and 12 of a user are login and town.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;


namespace Map_creator
{

    /*
     * 
     * Мама моя... Это жесть, это ужас какой-то... :-D
     * 
     */
    
    class Program
    {
        /// <summary>
        /// Even indices hold town names, and the next odd index holds the coords string for that
        /// town. Main fills it before the map loops read it.
        /// </summary>
        static private string[] city;

        // ищет город в базе
        static string searchCity(string c)
        {
            // Returns the coords line after the first name matching c case-insensitively. It
            // returns "FAIL" when nothing matches or c has two characters or fewer. A trailing
            // name with no coords line is never checked, because the loop needs i + 1 in range.
            if (c.Length <= 2) return "FAIL";
            
            int i, max_v = city.Length; bool f = false;
            
            for (i = 0; i + 1 < max_v; i+= 2)
                if (compares(city[i], c))
                {
                    f = true;
                    break;
                }

            if (f) return city[i + 1];
            else
                return "FAIL";

        }

        // всегда ждал, когда это появится... xD
        static bool compares(string s, string wtf)
        {
            // Both sides are lowered with the current culture, so "MOSCOW" and "moscow" match.
            if (s.ToLower() == wtf.ToLower())
                return true;
            else
                return false;
        }

        // экранирует текст для значения html-атрибута
        static private string htmlAttr(string s)
        {
            // The ampersand goes first; otherwise the entities added by the later replacements
            // would be escaped a second time.
            return s.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("'", "&#39;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        static void Main(string[] args)
        {
            // обеспечиваем самого крутого приора
            Process proc = Process.GetCurrentProcess();
            proc.PriorityClass = ProcessPriorityClass.High;

            // получаем исполняемую директорию
            string bd = AppDomain.CurrentDomain.BaseDirectory;

            string[] users = new string[0];
            string[] posts = new string[0];

            // Any read failure prints the message, waits for Enter and exits with code 0, so the
            // code below always works on the files' contents.
            try
            {
                

                // читаем управляющие файлы
                users = File.ReadAllLines(bd + "users.txt", Encoding.UTF8);
                posts = File.ReadAllLines(bd + "forump.txt", Encoding.UTF8);
                city = File.ReadAllLines(bd + "all_towns.txt", Encoding.UTF8);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.ReadLine();
                Environment.Exit(0);
            }

            // проверим, что они не пустые
            if (users.Length == 0 || posts.Length == 0 || city.Length == 0)
            {

                Console.WriteLine("users.txt, forump.txt, all_towns.txt - один из них пустой! Так нельзя :(");
                Console.ReadLine();
                Environment.Exit(0);
            }
            
            // глаза боятся, руки делают...
            string[,] user_inform = new string[users.Length, 30];
            // One slot larger than posts; the extra slot stays null and the loops never read it.
            string[] posters = new string[posts.Length + 1];
            
            char[] sep = { '|' };

            int[] posts_count = new int[users.Length];
            int pc = 0, max_v_signs_users = users.Length, max_v_signs_posts = posts.Length;

            bool is_show = false;

            Int32 limit_posts = 0;
            
            // заполняем массив логинами для обработки
            for (int i = 0; i != max_v_signs_posts; i++)                
                posters[i] = posts[i].Split(sep)[6];
            
            // запрашиваем, колличество сообщений
            Console.WriteLine("Выбрать пользователей, колличество сообщений которых более чем:");
            // Input that is not an integer throws here, and nothing catches it.
            limit_posts = Convert.ToInt32(Console.ReadLine());

            // печатать ли карту по завершению?
            Console.WriteLine("Показать по завершению html код карты? (да/нет)");
            if (Console.ReadLine().ToLower() == "да")
                is_show = true;
            else
                is_show = false;


            Console.WriteLine("Понеслася! \r\n1) Заполнение матрицы с информацией о пользователях... ");
            
            // заполняем структуру с информацией о пользователе (28- колличество колонок в файле)
            for (int i = 0; i != max_v_signs_users; i ++)
                for (int n = 0; n != 28; n ++)    // по колличеству столбцов
                   user_inform[i,n] = users[i].Split(sep)[n];

            Console.WriteLine("2) Подсчет колличества сообщений, ждите...");
            // подсчитываем подобие логинов
            for (int i = 0; i != max_v_signs_users; i++)
            {
                for (int n = 0; n != max_v_signs_posts; n++)
                {

                    // Login matching is exact and case-sensitive, unlike town matching. Counting
                    // stops once the count passes the limit, so with limit 3 a user with 10 posts
                    // is stored as 4. That is enough for the later "> limit" tests but is not the
                    // full total.
                    if (posters[n] == user_inform[i, 0])
                    {
                        pc++;

                        if (pc > limit_posts) break;
                    }
                }

                // присваиваем значение результатам поиска по рядам, куда мы попали со счетчиком
                posts_count[i] = pc;
                pc = 0;
            }

            Console.WriteLine("3) Распределение пользователей по городам...");

            // формируем страницу с картой
            string pattern;
            
            pattern = "<html>\r\n<title>Карта</title>\r\n<body>\r\n";

            pattern += "<link rel=\"stylesheet\" href=\"drag.css\" type=\"text/css\" />\r\n";
            pattern += "<script language=\"JavaScript\" type=\"text/javascript\" src=\"drag.js\"></script>\r\n";
            pattern += "<img src=\"map.jpg\" border=\"0\" usemap=\"#Map\" class=\"drag\" style=\"cursor: move;\"/>\r\n";
            
            pattern += "<map name=\"Map\">\r\n";

            string tmp = "";

            // формируем полноценную карту
            for (int c = 0; c + 1 < city.Length; c += 2)
            {
                string cc = city[c];

                
                // Every user with a matching town and more posts than the limit is listed here.
                // Towns of two characters or fewer are skipped.
                for (int n = 0; n != max_v_signs_users; n ++)
                    if (user_inform[n, 12].Length > 2 && posts_count[n] > limit_posts)
                       if (compares(cc, user_inform[n, 12]))
                            tmp += htmlAttr(user_inform[n, 0]) + " ,";
                
                // The trailing " ," is cut, so "ivan ,petr ," becomes "ivan ,petr". A town with no
                // qualifying users adds no area.
                if (tmp.Length > 2)
                {
                    tmp = tmp.Substring(0, tmp.Length - 2);
                        
                    // Coords come from the line after the town name and are escaped here; the
                    // logins in tmp were escaped when they were appended.
                    pattern += "<area shape=\"circle\" coords=\"" + 
                                    htmlAttr(city[c + 1]) + "\" title=\"" + tmp + "\" style=\"cursor: pointer;\" >\r\n";
                    tmp = "";
                }

            }

            pattern += "</map>\r\n</body>\r\n</html>";

            // проверяем, нет ли городов, которых нет в базе...
            Int32 result = 0;
            string need = "";

            // For a user with at least one post and a town longer than two characters, result
            // counts table names that fail to match until a match ends the loop. Result equal to
            // the number of pairs means no town matched: with 6 table lines that is 3.
            for (int i = 0; i != max_v_signs_users; i ++)
            {
                if (posts_count[i] > 0 && user_inform[i, 12].Length > 2)
                {
                    for (int n = 0; n + 1 < city.Length; n += 2)
                    {
                        if (compares(user_inform[i, 12], city[n]))
                            break;

                        result++;
                    }
                }

                // A town is added once: need is searched for it as a whole line.
                if (result == (city.Length / 2) && !("\r\n" + need).Contains("\r\n" + user_inform[i,12] + "\r\n"))
                    need += user_inform[i, 12] + "\r\n";

             
                result = 0;
            }

            Console.WriteLine("Готово! (map/index.html)");

            // The page is printed in white, then the console colour is set back to gray.
            if (is_show)
            {
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine("\r\n" + pattern + "\r\n");
                Console.ForegroundColor = ConsoleColor.Gray;
            }
            
            Console.WriteLine("Требуются города (need_towns.txt): \r\n" + need);

            File.WriteAllText(bd + "need_towns.txt", need, Encoding.UTF8);
            // The map folder must already exist under the base directory, because WriteAllText
            // does not create directories.
            File.WriteAllText(bd + "\\map\\index.html", pattern + "\r\n<!-- Генератор карт от author1 --!>\r\n<!-- Карту оформил author2 --!>", Encoding.UTF8);


            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("Программу сделали: author1, author2. (C) 2011");
            Console.ReadLine();
            
        }
    }
}
