/*
 * Turns command-line arguments into an Options object. Parse makes one pass over the array: each
 * recognized flag either takes the next token as its value through a local closure or sets a
 * boolean. Several spellings can map to the same field. An unknown token throws ArgumentException,
 * and a help flag prints usage and then ends the process with exit code 0.
 */
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace BookOfNumbersLauncher
{
    /// <summary>
    /// Fields are public and set directly by Parse. A string option that is never supplied stays
    /// null, and a numeric day or hour option stays null rather than 0.
    /// </summary>
    internal sealed class Options
    {
        public int Port;
        public string GameCode;
        public string LanKey;
        public string ManagementUdp;
        public string RepoRoot;
        public string MarrigeDbPath;
        public string BirthTimestamp;
        public string BirthHash;
        public string CustomerPassword;
        public string PlayerName;
        public string ShareHost;
        public string LanDnsSuffix;
        public string InviteBridgeUrl;
        public string Region;
        /// <summary>
        /// These are nullable so that a missing option can be told apart from an explicit value of
        /// 0. Parse does no range check, so any int, including a negative one, is stored.
        /// </summary>
        public int? MoonDay;
        public int? MoonHour;
        public int? InviteSunDay;
        public int? InviteSunHour;
        public bool NoLanDns;
        public bool NoInviteBridge;
        public bool NoBrowser;
        public bool PrintBirthHash;

        public static Options Parse(string[] args)
        {
            // Defaults are set before the loop, so any matching flag overrides them. If a flag
            // appears more than once, the last occurrence wins.
            Options options = new Options
            {
                Port = 5173,
                GameCode = "family1",
                InviteBridgeUrl = "https://invite-bridge.example/local/"
            };
            int i = 0;
            while (i < args.Length)
            {
                string arg = args[i];
                Func<string> Next = delegate
                {
                    if (i + 1 >= args.Length) throw new ArgumentException(arg + " requires a value.");
                    i++;
                    return args[i];
                };

                switch (arg)
                {
                    // This int.Parse call uses the current culture, while the day and hour options
                    // below use the invariant culture. A non-numeric or out-of-range value throws
                    // from int.Parse and is not wrapped.
                    case "--port": options.Port = int.Parse(Next()); break;
                    case "--game-code":
                    case "--gameCode": options.GameCode = Next(); break;
                    case "--lan-key": options.LanKey = Next(); break;
                    case "--management-udp": options.ManagementUdp = Next(); break;
                    case "--share-host":
                    case "--shareHost":
                    case "--public-host":
                    case "--publicHost": options.ShareHost = Next(); break;
                    case "--lan-dns-suffix":
                    case "--lanDnsSuffix": options.LanDnsSuffix = Next(); break;
                    case "--invite-bridge":
                    case "--inviteBridge":
                    case "--invite-bridge-url":
                    case "--inviteBridgeUrl":
                    case "--bridge-url":
                    case "--bridgeUrl": options.InviteBridgeUrl = Next(); break;
                    case "--repo": options.RepoRoot = Next(); break;
                    case "--marrige-db":
                    case "--marrigeDb": options.MarrigeDbPath = Next(); break;
                    case "--birth-timestamp":
                    case "--birthTimestamp": options.BirthTimestamp = Next(); break;
                    case "--birth-hash":
                    case "--birthHash":
                    case "--customer-hash":
                    case "--customerHash": options.BirthHash = Next(); break;
                    case "--customer-password":
                    case "--customerPassword":
                    case "--password": options.CustomerPassword = Next(); break;
                    case "--player-name":
                    case "--playerName":
                    case "--name": options.PlayerName = Next(); break;
                    case "--moon-day":
                    // The value is parsed with the invariant culture, so its digits do not depend
                    // on the machine's locale settings.
                    case "--moonDay": options.MoonDay = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "--moon-hour":
                    case "--moonHour": options.MoonHour = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "--invite-sun-day":
                    case "--inviteSunDay":
                    case "--inviteSunMazalDay": options.InviteSunDay = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "--invite-sun-hour":
                    case "--inviteSunHour":
                    case "--inviteSunMazalHour": options.InviteSunHour = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "--region":
                    case "--continent":
                    case "--jcolorRegion": options.Region = Next(); break;
                    // Boolean flags take no value, so only the increment at the end of the loop
                    // advances i.
                    case "--print-birth-hash":
                    case "--printBirthHash": options.PrintBirthHash = true; break;
                    case "--no-browser": options.NoBrowser = true; break;
                    case "--no-lan-dns":
                    case "--noLanDns": options.NoLanDns = true; break;
                    case "--no-invite-bridge":
                    case "--noInviteBridge": options.NoInviteBridge = true; break;
                    case "--help":
                    case "-h":
                    case "/?":
                        // Environment.Exit ends the process here, so the break is not reached and
                        // any later arguments are never examined.
                        PrintHelp();
                        Environment.Exit(0);
                        break;
                    // This also catches a value that has no flag before it. For example, in
                    // ["8080"] the token is not consumed by Next and so lands here.
                    default:
                        throw new ArgumentException("Unknown argument: " + arg);
                }

                // This runs after every case except help and unknown-argument, and it moves past
                // the flag itself. Value flags have already moved past their value inside Next.
                i++;
            }

            return options;
        }

        /// <summary>
        /// Writes one example line per option to standard output, showing a single spelling each.
        /// The alternate spellings that Parse also accepts are not listed.
        /// </summary>
        public static void PrintHelp()
        {
            Console.WriteLine("BookOfNumbers.exe [options]");
            Console.WriteLine();
            Console.WriteLine("Options:");
            Console.WriteLine("  --port 5173");
            Console.WriteLine("  --game-code family1");
            Console.WriteLine("  --lan-key secret");
            Console.WriteLine("  --management-udp management.example:41020");
            Console.WriteLine("  --share-host book.local");
            Console.WriteLine("  --lan-dns-suffix sslip.io");
            Console.WriteLine("  --no-lan-dns");
            Console.WriteLine("  --invite-bridge https://invite-bridge.example/local/");
            Console.WriteLine("  --no-invite-bridge");
            Console.WriteLine("  --repo C:\\apps\\Book-of-Numbers");
            Console.WriteLine("  --marrige-db C:\\apps\\JClock-DB\\public\\MarrigeDB.js");
            Console.WriteLine("  --customer-password \"English Name King\"");
            Console.WriteLine("  --player-name \"Private Player Name\"");
            Console.WriteLine("  --moon-day 4");
            Console.WriteLine("  --moon-hour 1");
            Console.WriteLine("  --invite-sun-day 5");
            Console.WriteLine("  --invite-sun-hour 6");
            Console.WriteLine("  --region middle-east");
            Console.WriteLine("  --birth-timestamp 1990-05-24T14:30");
            Console.WriteLine("  --birth-hash optional-sha256");
            Console.WriteLine("  --print-birth-hash");
            Console.WriteLine("  --no-browser");
        }
    }
}
