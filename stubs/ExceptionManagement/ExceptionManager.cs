// Stand-in for Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManager.
// Publish hands the serialized exception to every publisher that the program's
// <exceptionManagement> config section lists, e.g.
//   <publisher assembly="CalteNor" type="CalteNor.ElbeVel" logPath="..." filePrefix="..."/>
// passing the publisher's other attributes as its settings.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Xml;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
    /// <summary>
    /// Publish looks up the exceptionManagement section, which ExceptionManagerSectionHandler hands
    /// over as raw XML, builds each listed publisher from its type and assembly attributes, and
    /// gives it SerializeToXml's nested exception chain with the other attributes as settings.
    /// </summary>
    public sealed class ExceptionManager
    {
        private ExceptionManager() { }

        public static void Publish(Exception exception)
        {
            XmlNode section = ConfigurationManager.GetSection("exceptionManagement") as XmlNode;
            // With no section this stub publishes nothing, unlike the Application Block, whose
            // default publisher then writes to the event log.
            if (exception == null || section == null)
                return;

            foreach (XmlNode node in section.SelectNodes("publisher"))
            {
                try
                {
                    NameValueCollection settings = new NameValueCollection();
                    foreach (XmlAttribute attribute in node.Attributes)
                        settings.Add(attribute.Name, attribute.Value);

                    Type publisherType = Type.GetType(settings["type"] + ", " + settings["assembly"], true);
                    settings.Remove("type");
                    settings.Remove("assembly");

                    IExceptionXmlPublisher publisher = (IExceptionXmlPublisher)Activator.CreateInstance(publisherType);
                    publisher.Publish(SerializeToXml(exception, null), settings);
                }
                catch (Exception publishFailure)
                {
                    // a failing publisher must not break the caller, which is already handling an error
                    Trace.WriteLine("Exception publishing failed: " + publishFailure);
                }
            }
        }

        public static XmlDocument SerializeToXml(Exception exception, NameValueCollection additionalInfo)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("ExceptionInformation");
            xmlDoc.AppendChild(root);

            XmlElement additional = xmlDoc.CreateElement("AdditionalInformationProperty");
            additional.SetAttribute("ExceptionManager.MachineName", Environment.MachineName);
            additional.SetAttribute("ExceptionManager.TimeStamp", DateTime.Now.ToString("s"));
            additional.SetAttribute("ExceptionManager.AppDomainName", AppDomain.CurrentDomain.FriendlyName);
            if (additionalInfo != null)
                foreach (string key in additionalInfo)
                    additional.SetAttribute(XmlConvert.EncodeLocalName(key), additionalInfo[key]);
            root.AppendChild(additional);

            XmlElement parent = root;
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                XmlElement element = xmlDoc.CreateElement("Exception");
                element.SetAttribute("ExceptionType", current.GetType().FullName);
                element.SetAttribute("Message", current.Message);
                element.SetAttribute("Source", current.Source ?? string.Empty);
                if (current.StackTrace != null)
                {
                    XmlElement stackTrace = xmlDoc.CreateElement("StackTrace");
                    stackTrace.InnerText = current.StackTrace;
                    element.AppendChild(stackTrace);
                }
                parent.AppendChild(element);
                parent = element;
            }
            return xmlDoc;
        }
    }

    /// <summary>Hands the raw &lt;exceptionManagement&gt; section to ExceptionManager.Publish.</summary>
    public class ExceptionManagerSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section;
        }
    }
}
