/*
 * Entry point that runs either the window or a console tool. Any argument starting with "-"
 * selects console mode. There, argument 1 is the archive, argument 2 the mode and argument 3 its
 * operand, and the parsed header sits in a static field shared by the mode handlers. Otherwise the
 * form starts and first opens argument 1 when it ends in ".pac". In console mode, expected errors
 * become ArgumentException and are printed, while any other exception prints the usage text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace PAC_File_Changer
{
    static class Program
    {
        /// <summary>
        /// Set by CommandWork before any mode handler reads it.
        /// </summary>
        static FileHeader header;

        [STAThread]
        static void Main()
        {
            // Any argument beginning with "-", such as "-list", selects console mode.
            bool cmd = System.Environment.GetCommandLineArgs().Any(a => a.StartsWith("-"));
            
            if (!cmd)
            {
                // Releases any console the process started with before the window is shown.
                Win32.FreeConsole();
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Form1 form = new Form1();

                if (System.Environment.GetCommandLineArgs().Length > 1 && System.Environment.GetCommandLineArgs()[1].ToLower().EndsWith(".pac"))
                    form.OpenFile(System.Environment.GetCommandLineArgs()[1]);

                Application.Run(form);
            }
            else
            {
                // Creates a console for the output and releases it when the work is done.
                Win32.AllocConsole();
                CommandWork();
                Win32.FreeConsole();
            }
        }

        static void CommandWork()
        {
            Console.WriteLine("\nPAC File Changer v1.1 by AlexMorrow\n");
            try
            {
                // The plain Exception thrown for "-help" reaches the last catch, which prints the
                // usage text.
                if (System.Environment.GetCommandLineArgs()[1].ToLower().Equals("-help"))
                    throw new Exception();
                else if (!System.Environment.GetCommandLineArgs()[1].ToLower().EndsWith(".pac"))
                    throw new ArgumentException("Wrong PAC-file!");
                else
                {
                    try
                    {
                        header = new FileHeader(System.Environment.GetCommandLineArgs()[1]);
                    }
                    catch (Exception e)
                    {
                        // Load errors, a wrong signature included, become ArgumentException so
                        // their message is printed instead of the usage.
                        throw new ArgumentException(e.Message);
                    }
                }

                // Too few arguments raise IndexOutOfRangeException, which also lands in the usage
                // catch.
                switch (System.Environment.GetCommandLineArgs()[2].ToLower())
                {
                    case "-extract":
                        ExtractWork();
                        break;
                    case "-replace":
                        ReplaceWork();
                        break;
                    case "-list":
                        ListWork();
                        break;
                    default:
                        throw new Exception();
                }
            }
            catch (ArgumentException e)
            {
                // ArgumentException is caught before Exception, so its message is printed rather
                // than the help.
                Console.WriteLine("\nERROR: {0}", e.Message);
            }
            catch (Exception)
            {
                ReturnHelp();
            }
        }

        /// <summary>
        /// Creates the target folder when it is missing and extracts every entry into it; failures
        /// come out as ArgumentException.
        /// </summary>
        static void ExtractWork()
        {
            Console.Write("Extracting... ");
            string dirPath = System.Environment.GetCommandLineArgs()[3];

            if (!Directory.Exists(dirPath))
            {
                try
                {
                    Directory.CreateDirectory(dirPath);
                }
                catch (Exception)
                {
                    throw new ArgumentException("Error was occured while creating a new directory");
                }
            }

            try
            {
                header.ExtractAllFiles(dirPath);
            }
            catch (Exception e)
            {
                throw new ArgumentException(e.Message);
            }
            Console.WriteLine("done!");
        }

        /// <summary>
        /// The replacing file's name must equal an entry name exactly. The name is taken after the
        /// last backslash, or else after the last forward slash, so "C:\work\a.xwb" selects the
        /// entry "a.xwb".
        /// </summary>
        static void ReplaceWork()
        {
            Console.Write("Replacing... ");
            string replacePath = System.Environment.GetCommandLineArgs()[3];
            string fileName;

            if (replacePath.LastIndexOf('\\') == -1)
                fileName = replacePath.Substring(replacePath.LastIndexOf('/') + 1);
            else
                fileName = replacePath.Substring(replacePath.LastIndexOf('\\') + 1);

            IEnumerable<File> matches = header.Files.Where(f => f.FileName.Equals(fileName));
            if (!matches.Any())
                throw new ArgumentException("File names mismatch!");

            File fileToReplace = matches.First();

            try
            {
                // Replace rewrites the archive on disk; the static header is not read again
                // afterwards.
                header.Replace(fileToReplace, replacePath);
            }
            catch (Exception e)
            {
                throw new ArgumentException(e.Message);
            }


            Console.WriteLine("done!");
        }

        /// <summary>
        /// Prints a table whose name and size columns are at least 4 wide to fit their headings.
        /// </summary>
        static void ListWork()
        {
            int fLongest = 4;
            int sLongest = 4;

            foreach (File f in header.Files)
            {
                if (f.FileName.Length > fLongest)
                    fLongest = f.FileName.Length;
                if (f.FileSize.ToString().Length > sLongest)
                    sLongest = f.FileSize.ToString().Length;
            }
            
            // The width is 1 + fLongest, plus 1 + sLongest, plus 11 for "|Offset   |". The 9 inner
            // characters of that heading fit GetNumberString's "$" and 8 digits, so a 5-character
            // name and a 4-digit size give 22 dashes.
            Console.WriteLine(new string('-', fLongest + sLongest + 13));
            Console.Write("|Name");
            Console.Write(new string(' ', fLongest - 4));
            Console.Write("|Size");
            Console.Write(new string(' ', sLongest - 4));
            Console.WriteLine("|Offset   |");
            Console.WriteLine(new string('-', fLongest + sLongest + 13));

            foreach (File f in header.Files)
            {
                Console.Write("|{0}", f.FileName);
                Console.Write(new string(' ', fLongest - f.FileName.Length));
                Console.Write("|{0}", f.FileSize);
                Console.Write(new string(' ', sLongest - f.FileSize.ToString().Length));
                Console.WriteLine("|{0}|", Form1.GetNumberString(f.Offset));
            }

            Console.WriteLine(new string('-', fLongest + sLongest + 13));
        }

        /// <summary>
        /// Prints the usage text.
        /// </summary>
        static void ReturnHelp()
        {
            Console.WriteLine(
                @"Usage: pacfc pac_file mode

Arguments:
  pac_file             PAC file to be processed
  mode                 Mode (see ""Modes"")

Modes:
  -list                Lists all files within the PAC.
  -extract <dir_path>  Extracts all files from PAC.
                       dir_path - Path to the folder to which the files will
                       be extracted.
  -replace <file_path> Replaces the file in PAC with file from args.
                       Note: the file to be replaced and the replacing file must                       have the same name!
                       file_path - Path to the replacing file.

Examples:
  pacfc 600_astral_a.pac -list
  pacfc 600_astral_a.pac -extract C:\interesting\folder\
  pacfc 600_astral_a.pac -replace C:\work\or_porn\idk\600_astral_a.xwb
"
            );
        }
    }
}
