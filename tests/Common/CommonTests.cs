/*
 * Checks the shared helpers in Common: text search, dynamic ordering, enum parsing and
 * descriptions, exception conversion, private IP ranges, tree flattening, path cleaning, the trace
 * appender and the Log wrapper. Person and Colour are small local types to feed the generic
 * helpers; Colour gives only Red a Description, so each helper's behaviour with and without one is
 * seen. RecordingListener is added to the global Trace.Listeners for one test and removed
 * afterwards, capturing which Trace call each log level produces. The Log test reads the
 * MemoryAppender from the test log4net configuration and clears it first, since other tests log to
 * the same appender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Elnetro.WorkTracker.Common;
using Elnetro.WorkTracker.Common.Helpers;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Common
{
    public class CommonTests
    {
        public class Person
        {
            public string Name { get; set; }
            public Person Boss { get; set; }
            public List<Person> Reports { get; set; }
        }

        public enum Colour
        {
            /// <summary>
            /// Only Red has a Description, so Green tests the fallbacks and the description
            /// lookup's misses.
            /// </summary>
            [Description("Rojo intenso")] Red = 1,
            Green = 2
        }

        private static readonly List<Person> People = new List<Person>
        {
            new Person { Name = "José-María Núñez" },
            new Person { Name = "Pedro (Llorente)" },
            new Person { Name = "Ana" }
        };

        [Fact]
        public void SearchCompare_ignores_accents_case_and_punctuation_and_an_empty_search_matches_all()
        {
            Assert.Equal(new[] { "José-María Núñez" }, People.SearchCompare(p => p.Name, "JOSE maria nuñez").Select(p => p.Name));
            // "yorente" is expected to match "Llorente", besides ignoring the parentheses.
            Assert.Equal(new[] { "Pedro (Llorente)" }, People.SearchCompare(p => p.Name, "yorente").Select(p => p.Name));
            Assert.Empty(People.SearchCompare(p => p.Name, "Juana"));
            // Empty and null searches both return every item.
            Assert.Equal(3, People.SearchCompare(p => p.Name, "").Count());
            Assert.Equal(3, People.SearchCompare(p => p.Name, null).Count());
            // A null name is skipped by a real search but kept by an empty one.
            var unnamed = new[] { new Person(), People[2] };
            Assert.Equal(new[] { "Ana" }, unnamed.SearchCompare(p => p.Name, "ana").Select(p => p.Name));
            Assert.Equal(2, unnamed.SearchCompare(p => p.Name, "").Count());
        }

        [Fact]
        public void SearchCompare_joins_the_where_condition_with_and_or_or()
        {
            // Or: "José-María Núñez" matches the text and "Ana" the length of three.
            Assert.Equal(new[] { "José-María Núñez", "Ana" },
                People.SearchCompareOr(p => p.Name, "jose", p => p.Name.Length == 3).Select(p => p.Name));
            // And: no name both contains "jose" and has three letters.
            Assert.Empty(People.SearchCompareAnd(p => p.Name, "jose", p => p.Name.Length == 3));
        }

        [Fact]
        public void SearchCompare_needs_a_plain_property()
        {
            // The selector must be a plain property access; a method call such as ToUpper makes
            // the helper throw InvalidCastException.
            Assert.Throws<InvalidCastException>(() => People.SearchCompare(p => p.Name.ToUpper(), "x"));
        }

        [Fact]
        public void OrderByDynamic_follows_a_dotted_property_path()
        {
            var people = new[]
            {
                new Person { Name = "a", Boss = new Person { Name = "Zoe" } },
                new Person { Name = "b", Boss = new Person { Name = "Bob" } },
                new Person { Name = "c", Boss = new Person { Name = "Bob" } }
            }.AsQueryable();

            // Ascending on Boss.Name gives Bob, Bob, Zoe; the two Bobs keep their input order b
            // then c.
            Assert.Equal("bca", string.Concat(people.OrderByDynamic("Boss.Name").Select(p => p.Name)));
            // Descending: Zoe's report a first, then the Bobs by Name descending, c before b,
            // giving "acb".
            Assert.Equal("acb", string.Concat(people.OrderByDescendingDynamic("Boss.Name").ThenByDescendingDynamic("Name").Select(p => p.Name)));
            // An unknown property at the end of the path throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => people.OrderByDynamic("Boss.Missing"));
        }

        [Fact]
        public void EnumHelper_parses_by_value_name_and_description()
        {
            // An int is checked against the defined values: 2 is Green, 7 is not defined.
            Assert.True(EnumHelper.TryParseEnum(2, out Colour byValue));
            Assert.Equal(Colour.Green, byValue);
            Assert.False(EnumHelper.TryParseEnum(7, out Colour _));
            Assert.True(EnumHelper.TryParseEnum("1", out Colour byText));
            Assert.Equal(Colour.Red, byText);
            // The text overload accepts only the numeric text of a value, not the member name.
            Assert.False(EnumHelper.TryParseEnum("Red", out Colour _));
            // A byte of 1 fails although 1 is Red, so the value's type must match as well.
            Assert.False(EnumHelper.TryParseEnum((byte)1, out Colour _));

            // Names are matched without regard to case; blank or unknown names give false.
            Assert.True(EnumHelper.TryParseStringToEnum("green", out Colour byName));
            Assert.Equal(Colour.Green, byName);
            Assert.False(EnumHelper.TryParseStringToEnum(" ", out Colour _));
            Assert.False(EnumHelper.TryParseStringToEnum("Blue", out Colour _));

            Assert.True(EnumHelper.GetEnumByDescription("ROJO INTENSO", out Colour byDescription));
            Assert.Equal(Colour.Red, byDescription);
            // The lookup uses only Description attributes, so a member without one is not found by
            // its name.
            Assert.False(EnumHelper.GetEnumByDescription("Green", out Colour _));

            Assert.Equal(new List<int> { 1, 2 }, EnumHelper.GetValuesOf<Colour>());
            // A type that is not an enum gives an empty list rather than throwing.
            Assert.Empty(EnumHelper.GetValuesOf<int>());
            Assert.True(2.IsAValidValueOf<Colour>());
        }

        [Fact]
        public void GetDescription_looks_the_description_up_in_the_resources_and_falls_back()
        {
            Assert.Equal("Rojo intenso", Colour.Red.GetDescription());
            // With no Description the member name is returned.
            Assert.Equal("Green", Colour.Green.GetDescription());
            // An undefined value throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => ((Colour)7).GetDescription());
        }

        [Fact]
        public void ExceptionManagement_returns_an_argument_exception_with_the_innermost_message()
        {
            // The inner exception's message is used, not the outer "outer".
            var converted = ExceptionManager.ExceptionManagement(
                new InvalidOperationException("outer", new Exception("duplicate ERP code")));

            Assert.IsType<ArgumentException>(converted);
            Assert.Equal("duplicate ERP code", converted.Message);
        }

        [Fact]
        public void IsPrivate_knows_the_private_and_link_local_ranges()
        {
            var privateOnes = new[] { "10.1.2.3", "172.16.0.1", "172.31.255.1", "192.168.1.1", "169.254.3.4" };
            // 172.15 and 172.32 sit just outside the 172.16-172.31 range, and 192.169 outside
            // 192.168.
            var publicOnes = new[] { "172.32.0.1", "172.15.0.1", "8.8.8.8", "192.169.0.1" };

            Assert.All(privateOnes, ip => Assert.True(IPAddress.Parse(ip).IsPrivate(), ip));
            Assert.All(publicOnes, ip => Assert.False(IPAddress.Parse(ip).IsPrivate(), ip));
        }

        [Fact]
        public void FlattenHierarchy_walks_depth_first_in_pre_order()
        {
            var tree = new Person
            {
                Name = "a",
                Reports = new List<Person>
                {
                    new Person { Name = "b", Reports = new List<Person> { new Person { Name = "c" } } },
                    new Person { Name = "d" }
                }
            };

            // Each node comes before its children and a whole branch before its next sibling: a,
            // b, c, then d.
            Assert.Equal("abcd", string.Concat(CollectionHelper.FlattenHierarchy(tree, p => p.Reports).Select(p => p.Name)));
            // A null root yields an empty sequence rather than throwing.
            Assert.Empty(CollectionHelper.FlattenHierarchy<Person>(null, p => p.Reports));
        }

        [Fact]
        public void RemoveParentDirectoryIndicators_collapses_runs_of_dots()
        {
            // Each run of two dots becomes one, so "../..etc" becomes "./.etc".
            Assert.Equal("./.etc/passwd", FileHelper.RemoveParentDirectoryIndicators("../..etc/passwd"));
            // A single dot, as in a file extension, is left alone.
            Assert.Equal("photo.jpg", FileHelper.RemoveParentDirectoryIndicators("photo.jpg"));
        }

        private class RecordingListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();

            /// <summary>
            /// Records the event type with the message, formatting it only when arguments are
            /// given.
            /// </summary>
            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
                => Lines.Add(eventType + ":" + (args == null ? format : string.Format(format, args)));

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
                => Lines.Add(eventType + ":" + message);

            public override void Write(string message) => Lines.Add("Write:" + message);

            public override void WriteLine(string message) => Lines.Add("Line:" + message);
        }

        [Fact]
        public void AzureTraceAppender_sends_each_level_to_its_trace_call()
        {
            var listener = new RecordingListener();
            var appender = new AzureTraceAppender { Layout = new PatternLayout("%message") };
            // log4net appenders need ActivateOptions before use.
            appender.ActivateOptions();
            // Trace.Listeners is process-wide, so the listener is removed in the finally block.
            Trace.Listeners.Add(listener);
            try
            {
                foreach (var level in new[] { Level.Fatal, Level.Error, Level.Warn, Level.Info, Level.Debug })
                {
                    // With the "%message" layout each event's rendered text is its level's name.
                    appender.DoAppend(new LoggingEvent(GetType(), null, "test", level, level.Name, null));
                }
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // Fatal and Error go to Error events, Warn to Warning, Info to Information, and Debug
            // to a plain WriteLine.
            Assert.Equal(new[] { "Error:FATAL", "Error:ERROR", "Warning:WARN", "Information:INFO", "Line:DEBUG" }, listener.Lines);
        }

        [Fact]
        public void Log_writes_through_the_configured_Fennefen_loggers()
        {
            var memory = Log.LoggerGeneral.Logger.Repository.GetAppenders().OfType<MemoryAppender>().Single();
            memory.Clear();

            Log.Write(Log.LogLevels.Info, "Title", "value {0}", 42);
            // Debug is below the Fennefen logger's level, so it is dropped.
            Log.Write(Log.LogLevels.Debug, "Title", "below the Fennefen level");
            // The format fails on the stray brace; the expected result drops the braces and does
            // not throw.
            Log.Write(Log.LogLevels.Warn, "Title", "stray {brace}", 1);
            // Info is below the Fennefen-DB logger's level, so only the Error call reaches it.
            Log.WriteDB(Log.LogLevels.Info, "Db", "below the Fennefen-DB level");
            Log.WriteDB(Log.LogLevels.Error, "Db", "{0} failed", "save");
            // WriteEx adds the calling method's name in brackets and does not format the text, so
            // the braces stay.
            Log.WriteEx(Log.LogLevels.Error, "Ex", "broken {brace}");
            // An undefined level writes nothing, leaving four events in all.
            Log.Write((Log.LogLevels)9, "Title", "no such level");

            var events = memory.GetEvents();
            Assert.Equal(new[] { "Fennefen", "Fennefen", "Fennefen-DB", "Fennefen" }, events.Select(e => e.LoggerName));
            Assert.Equal(new[] { Level.Info, Level.Warn, Level.Error, Level.Error }, events.Select(e => e.Level));
            Assert.Equal("Title: value 42", events[0].RenderedMessage);
            Assert.Equal("Title: stray brace", events[1].RenderedMessage);
            Assert.Equal("Db: save failed", events[2].RenderedMessage);
            Assert.StartsWith("Ex: [Log_writes_through_the_configured_Fennefen_loggers-", events[3].RenderedMessage);
            Assert.EndsWith("] broken {brace}", events[3].RenderedMessage);
        }
    }
}
