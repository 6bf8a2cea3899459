// The launcher's console front end (no Android counterpart): plays the phone's part. It starts the app through
// PhoneHost on the data folder named on the command line (or a fresh temporary one), then reads typed commands
// from standard input, one a line, and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Content;

namespace StandIn.Launcher
{
    public static class Program
    {
        const string Help = @"Commands (a view is named by its id or its text; quote words with spaces):
  show                          the screen again
  tap VIEW | longtap VIEW       tap (or long-tap) a view
  type VIEW TEXT                type into a field (replacing its text)
  pick VIEW VALUE               a list/spinner position, a number, a date 2024-03-15, a time 07:30
  pick navigation N             a position of the action bar's list (""navigation:"")
  back | up                     the back key | the action bar's up button
  menu ITEM                     an options menu item by id or title
  wait [SECONDS]                let the app work a while (default 2)
  alarms                        the alarms scheduled
  fire [MINUTES]                move the clock on (default 0), then fire the alarms due
  notification N tap|dismiss    tap or swipe away the notification numbered N
  broadcast time|timezone|locale|boot   the phone's own broadcast
  meter pair                    the meter advertises for pairing
  meter add MG/DL [TIME] [MEAL] [MEALTIMEID]   the meter holds a reading (TIME 2024-03-15T07:30, MEAL 0 none, 1 before … 5 bedtime)
  meter send                    the meter sends its records
  meter refuse | meter accept   the meter refuses (accepts) bonding
  meter                         what the meter holds
  open SCREEN                   open one of the app's screens by its class name (as ""am start"" does)
  restart                       the app's process ends and the user starts it again
  help | quit";

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            if (args.Length > 1 || args.Any(a => a == "-h" || a == "--help"))
            {
                Console.Error.WriteLine("usage: Launcher [DATA-FOLDER]");
                return 2;
            }
            PhoneHost host;
            try
            {
                host = PhoneHost.Start(args.Length == 1 ? args[0] : null);
            }
            catch (AppMissingException e)
            {
                Console.Error.WriteLine(e.Message);
                return 3;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The app did not start: " + e);
                return 1;
            }
            Console.WriteLine("data folder: " + host.DataFolder + "   (type help for the commands)");
            Console.Write(host.Screen());
            string line;
            while (true)
            {
                Console.Write("> ");
                if ((line = Console.ReadLine()) == null)
                {
                    break;
                }
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine(line);
                }
                var words = Split(line);
                if (words.Count == 0)
                {
                    continue;
                }
                if (words[0] == "quit" || words[0] == "exit")
                {
                    break;
                }
                try
                {
                    var answer = Run(host, words);
                    if (answer != null)
                    {
                        Console.WriteLine(answer);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e is ArgumentException ? e.Message : e.ToString()));
                }
                Console.Write(host.Screen());
            }
            // The phone ends the process; background work of the app does not hold it.
            Environment.Exit(0);
            return 0;
        }

        /// <summary>Runs one command; returns what to tell beside the screen, or null.</summary>
        static string Run(PhoneHost host, IList<string> words)
        {
            string Arg(int index)
            {
                if (index >= words.Count)
                {
                    throw new ArgumentException("Missing words; type help.");
                }
                return words[index];
            }

            string Done(bool done)
            {
                return done ? null : "(nothing took it)";
            }

            switch (words[0])
            {
                case "show":
                    host.Pump();
                    return null;
                case "tap":
                    return Done(host.Tap(Arg(1)));
                case "longtap":
                    return Done(host.LongTap(Arg(1)));
                case "type":
                    return Done(host.Type(Arg(1), string.Join(" ", words.Skip(2))));
                case "pick":
                    return Done(host.Pick(Arg(1), Arg(2)));
                case "back":
                    host.Back();
                    return null;
                case "up":
                    return Done(host.Up());
                case "menu":
                    return Done(host.Menu(string.Join(" ", words.Skip(1))));
                case "wait":
                    host.Wait(TimeSpan.FromSeconds(words.Count > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : 2));
                    return null;
                case "alarms":
                    return Alarms(host);
                case "fire":
                    var fired = host.FireDueAlarms(TimeSpan.FromMinutes(words.Count > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : 0));
                    return "clock " + DateTime.Now.Add(host.ClockOffset).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + ", " + fired.Count + " alarm(s) fired";
                case "notification":
                    return Done(host.Notification(int.Parse(Arg(1), CultureInfo.InvariantCulture), Arg(2) == "dismiss"));
                case "broadcast":
                    host.Broadcast(Action(Arg(1)));
                    return null;
                case "meter":
                    return Meter(host, words);
                case "open":
                    host.Open(Arg(1));
                    return null;
                case "restart":
                    host.Restart();
                    return null;
                case "help":
                    return Help;
                default:
                    return "Unknown command; type help.";
            }
        }

        static string Action(string name)
        {
            switch (name)
            {
                case "time":
                    return Intent.ActionTimeChanged;
                case "timezone":
                    return Intent.ActionTimezoneChanged;
                case "locale":
                    return Intent.ActionLocaleChanged;
                case "boot":
                    return Intent.ActionBootCompleted;
                default:
                    throw new ArgumentException("Broadcasts: time, timezone, locale, boot.");
            }
        }

        static string Alarms(PhoneHost host)
        {
            var text = new StringBuilder();
            foreach (var alarm in host.ScheduledAlarms)
            {
                text.Append("alarm ").Append(DateTimeOffset.FromUnixTimeMilliseconds(alarm.TriggerAtMillis).LocalDateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture))
                    .Append(" ").Append(alarm.Operation.Intent).Append('\n');
            }
            return text.Length == 0 ? "no alarms" : text.ToString().TrimEnd();
        }

        static string Meter(PhoneHost host, IList<string> words)
        {
            var meter = host.Meter;
            switch (words.Count > 1 ? words[1] : "")
            {
                case "pair":
                    host.MeterStartPairing();
                    return null;
                case "add":
                    if (words.Count < 3)
                    {
                        throw new ArgumentException("meter add MG/DL [TIME] [MEAL] [MEALTIMEID]");
                    }
                    var reading = host.MeterAddReading(
                        double.Parse(words[2], CultureInfo.InvariantCulture),
                        words.Count > 3 ? DateTime.Parse(words[3], CultureInfo.InvariantCulture) : (DateTime?)null,
                        words.Count > 4 ? int.Parse(words[4], CultureInfo.InvariantCulture) : 0,
                        words.Count > 5 ? int.Parse(words[5], CultureInfo.InvariantCulture) : 0);
                    return "meter holds reading #" + reading.SequenceNumber;
                case "send":
                    host.MeterSendRecords();
                    return null;
                case "refuse":
                    host.MeterAcceptsBonding(false);
                    return null;
                case "accept":
                    host.MeterAcceptsBonding(true);
                    return null;
                case "":
                    var text = new StringBuilder();
                    text.Append("meter ").Append(meter.Address).Append(meter.IsBonded ? " bonded" : "").Append(meter.IsAdvertising ? " advertising" : "")
                        .Append(meter.IsConnected ? " connected" : "").Append(meter.AcceptsBonding ? "" : " refuses bonding")
                        .Append(", target ").Append(meter.TargetLow).Append('-').Append(meter.TargetHigh).Append(" mg/dL")
                        .Append(", last time sync ").Append(meter.LastTimeSync?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) ?? "never");
                    foreach (var held in meter.Readings)
                    {
                        text.Append("\n  #").Append(held.SequenceNumber).Append(' ').Append(held.Time.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture))
                            .Append(' ').Append(held.MgPerDl.ToString(CultureInfo.InvariantCulture)).Append(" mg/dL meal ").Append(held.Meal);
                    }
                    return text.ToString();
                default:
                    throw new ArgumentException("meter pair | add | send | refuse | accept");
            }
        }

        /// <summary>The words of a line; double quotes keep spaces in a word.</summary>
        static IList<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (var c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                    {
                        words.Add(word.ToString());
                    }
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
            {
                words.Add(word.ToString());
            }
            return words;
        }
    }
}
