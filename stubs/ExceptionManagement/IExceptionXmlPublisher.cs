// Stand-in for Microsoft.ApplicationBlocks.ExceptionManagement.IExceptionXmlPublisher:
// the publisher contract that CalteNor.ElbeVel implements.
using System.Collections.Specialized;
using System.Xml;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
    public interface IExceptionXmlPublisher
    {
        void Publish(XmlDocument exceptionInfo, NameValueCollection configSettings);
    }
}
