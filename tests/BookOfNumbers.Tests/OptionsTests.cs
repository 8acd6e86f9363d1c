/*
 * Checks Options.Parse as a unit: the defaults on empty input, that each primary spelling and each
 * alias lands in the intended public field, that a repeated option keeps its last value, and the
 * exception type and message for malformed input. Field checks use reflection over every public
 * field of Options, so they also catch a spelling that changes a field it should not touch.
 */
using System;
using System.Linq;
using System.Reflection;
using BookOfNumbersLauncher;
using Xunit;

namespace BookOfNumbers.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void NoArgumentKeepsTheThreeDefaultsAndLeavesTheRestUnset()
        {
            Options options = Options.Parse(new string[0]);

            Assert.Equal(5173, options.Port);
            Assert.Equal("family1", options.GameCode);
            Assert.Equal("https://invite-bridge.example/local/", options.InviteBridgeUrl);
            // Every public field apart from the three with defaults must start false if it is bool
            // and null otherwise, so a new numeric field has to be a nullable type such as int? or
            // this test fails.
            foreach (FieldInfo field in typeof(Options).GetFields())
            {
                if (field.Name != "Port" && field.Name != "GameCode" && field.Name != "InviteBridgeUrl")
                {
                    object unset = field.FieldType == typeof(bool) ? (object)false : null;
                    Assert.Equal(unset, field.GetValue(options));
                }
            }
        }

        [Fact]
        public void EveryPrimarySpellingSetsItsField()
        {
            // Switches such as --no-lan-dns are followed directly by the next option, since they
            // take no value.
            Options options = Options.Parse(new string[]
            {
                "--port", "8080", "--game-code", "g", "--lan-key", "k", "--management-udp", "m:1",
                "--share-host", "s", "--lan-dns-suffix", "d", "--no-lan-dns", "--invite-bridge", "b",
                "--no-invite-bridge", "--repo", "r", "--marrige-db", "db", "--customer-password", "p",
                "--player-name", "A B", "--moon-day", "4", "--moon-hour", "1", "--invite-sun-day", "0",
                "--invite-sun-hour", "6", "--region", "x", "--birth-timestamp", "t", "--birth-hash", "h",
                "--print-birth-hash", "--no-browser"
            });

            Assert.Equal(8080, options.Port);
            Assert.Equal("g", options.GameCode);
            Assert.Equal("k", options.LanKey);
            Assert.Equal("m:1", options.ManagementUdp);
            Assert.Equal("s", options.ShareHost);
            Assert.Equal("d", options.LanDnsSuffix);
            Assert.True(options.NoLanDns);
            Assert.Equal("b", options.InviteBridgeUrl);
            Assert.True(options.NoInviteBridge);
            Assert.Equal("r", options.RepoRoot);
            Assert.Equal("db", options.MarrigeDbPath);
            Assert.Equal("p", options.CustomerPassword);
            Assert.Equal("A B", options.PlayerName);
            Assert.Equal(4, options.MoonDay);
            Assert.Equal(1, options.MoonHour);
            // Zero is a real value here and must differ from the unset null.
            Assert.Equal(0, options.InviteSunDay);
            Assert.Equal(6, options.InviteSunHour);
            Assert.Equal("x", options.Region);
            Assert.Equal("t", options.BirthTimestamp);
            Assert.Equal("h", options.BirthHash);
            Assert.True(options.PrintBirthHash);
            Assert.True(options.NoBrowser);
        }

        [Fact]
        public void AliasesReachTheFieldOfTheirPrimarySpellingAndARepeatKeepsTheLastValue()
        {
            // The first spelling of each row is the primary one; the last three rows are switches.
            string[] rows = new string[]
            {
                "--game-code --gameCode",
                "--share-host --shareHost --public-host --publicHost",
                "--lan-dns-suffix --lanDnsSuffix",
                "--invite-bridge --inviteBridge --invite-bridge-url --inviteBridgeUrl --bridge-url --bridgeUrl",
                "--marrige-db --marrigeDb",
                "--birth-timestamp --birthTimestamp",
                "--birth-hash --birthHash --customer-hash --customerHash",
                "--customer-password --customerPassword --password",
                "--player-name --playerName --name",
                "--moon-day --moonDay",
                "--moon-hour --moonHour",
                "--invite-sun-day --inviteSunDay --inviteSunMazalDay",
                "--invite-sun-hour --inviteSunHour --inviteSunMazalHour",
                "--region --continent --jcolorRegion",
                "--print-birth-hash --printBirthHash",
                "--no-lan-dns --noLanDns",
                "--no-invite-bridge --noInviteBridge"
            };
            for (int row = 0; row < rows.Length; row++)
            {
                string[] spellings = rows[row].Split(' ');
                // Every row but the last three takes the value "7"; the switches get none, e.g.
                // row 0 parses ["--game-code", "7"] as the baseline.
                string[] value = row < rows.Length - 3 ? new string[] { "7" } : new string[0];
                Options primary = Options.Parse(spellings.Take(1).Concat(value).ToArray());
                foreach (string alias in spellings)
                {
                    // Comparing all fields, not just one, means an alias that set the wrong field
                    // or an extra one would differ from the baseline; the primary spelling also
                    // passes through here and trivially matches.
                    AssertSameFields(primary, Options.Parse(new string[] { alias }.Concat(value).ToArray()));
                }
            }

            // Mixing alias and primary spellings shows that later occurrences overwrite earlier
            // ones whichever spelling set the field.
            Options repeated = Options.Parse(new string[] { "--port", "1", "--gameCode", "a", "--port", "2", "--game-code", "b" });
            Assert.Equal(2, repeated.Port);
            Assert.Equal("b", repeated.GameCode);
        }

        [Theory]
        [InlineData(typeof(ArgumentException), "--port requires a value.", "--port")]
        [InlineData(typeof(ArgumentException), "Unknown argument: 5", "--no-browser", "5")]
        [InlineData(typeof(ArgumentException), "Unknown argument: --Port", "--Port", "1")]
        [InlineData(typeof(FormatException), "The input string 'abc' was not in a correct format.", "--port", "abc")]
        [InlineData(typeof(OverflowException), "Value was either too large or too small for an Int32.", "--moon-day", "99999999999")]
        public void AWrongCommandLineThrowsWithItsMessage(Type type, string message, params string[] args)
        {
            // Assert.Throws with a Type requires that exact type, not a subclass.
            Exception thrown = Assert.Throws(type, delegate { Options.Parse(args); });

            Assert.Equal(message, thrown.Message);
        }

        private static void AssertSameFields(Options expected, Options actual)
        {
            foreach (FieldInfo field in typeof(Options).GetFields())
            {
                Assert.Equal(field.GetValue(expected), field.GetValue(actual));
            }
        }
    }
}
