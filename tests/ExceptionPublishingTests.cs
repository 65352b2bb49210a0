/*
 * Checks that ExceptionManager.Publish appends each exception to an XML log under
 * /tmp/PSWShareTests/logs whose name carries the current hour. The test removes that file first,
 * so it expects exactly its own two entries. The first entry must nest its inner exception as a
 * child Exception element, and the second must record the full type name.
 */
using System;
using System.IO;
using System.Xml;
using CalteNor;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using Xunit;

namespace PSWShare.Tests
{
    public class ExceptionPublishingTests
    {
        [Fact]
        public void PublishedExceptionsAreAppendedToElbeVelsXmlLog()
        {
            string logFile = "/tmp/PSWShareTests/logs/PSWSTest" + DateTime.Now.ToString("yyyyMMMdd_HH") + ".xml";
            // File.Delete does nothing when the file is absent, so a first run in a given hour
            // passes this step.
            File.Delete(logFile);

            ExceptionManager.Publish(new PSWSFatalException("first failure", new InvalidOperationException("inner cause")));
            ExceptionManager.Publish(new PSWSInfoException("second failure"));

            XmlDocument log = new XmlDocument();
            log.Load(logFile);
            Assert.Equal("exceptions", log.DocumentElement.Name);
            XmlNodeList entries = log.DocumentElement.SelectNodes("ExceptionInformation/Exception");
            Assert.Equal(2, entries.Count);
            Assert.Equal("first failure", ((XmlElement)entries[0]).GetAttribute("Message"));
            Assert.Equal("inner cause", ((XmlElement)entries[0].SelectSingleNode("Exception")).GetAttribute("Message"));
            Assert.Equal("CalteNor.PSWSInfoException", ((XmlElement)entries[1]).GetAttribute("ExceptionType"));
        }
    }
}
