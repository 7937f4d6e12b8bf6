// Stand-in for XML-RPC.NET (CookComputing.XmlRpcV2), which the NuGet registry here does not serve: only the
// members that this project calls. XmlRpcProxyGen.Create<T>() makes a proxy that POSTs an XML-RPC methodCall
// to its Url and turns the methodResponse into the method's return type (strings, ints, arrays and structs
// whose public fields are filled by member name); a fault response throws with its faultString.
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Xml.Linq;

namespace CookComputing.XmlRpc
{
    [AttributeUsage(AttributeTargets.Interface)]
    public class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string uri) { Uri = uri; }

        public string Uri { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method) { Method = method; }

        public string Method { get; private set; }
    }

    public interface IXmlRpcProxy
    {
        string Url { get; set; }
    }

    public class XmlRpcProxyGen
    {
        public static T Create<T>() { return (T)new Proxy(typeof(T)).GetTransparentProxy(); }

        private class Proxy : RealProxy
        {
            private string url;

            public Proxy(Type type) : base(type)
            {
                XmlRpcUrlAttribute attribute = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRpcUrlAttribute));
                url = attribute == null ? null : attribute.Uri;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                try
                {
                    if (call.MethodName == "get_Url") { return new ReturnMessage(url, null, 0, call.LogicalCallContext, call); }
                    if (call.MethodName == "set_Url")
                    {
                        url = (string)call.Args[0];
                        return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                    }

                    MethodInfo method = (MethodInfo)call.MethodBase;
                    XElement request = new XElement("methodCall",
                        new XElement("methodName", ((XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute))).Method),
                        new XElement("params", call.Args.Select(a => new XElement("param", new XElement("value", new XElement(a is int ? "int" : "string", a))))));
                    string response;
                    using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                        response = client.UploadString(url, request.ToString());
                    }

                    XElement result = XElement.Parse(response);
                    XElement fault = result.Element("fault");
                    if (fault != null)
                    {
                        // A fault throws a plain Exception holding only the faultString, where
                        // XML-RPC.NET throws XmlRpcFaultException carrying the fault code as well.
                        throw new Exception(fault.Descendants("member").First(m => m.Element("name").Value == "faultString").Element("value").Value);
                    }
                    return new ReturnMessage(FromXml(result.Element("params").Element("param").Element("value"), method.ReturnType), null, 0, call.LogicalCallContext, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }

            private static object FromXml(XElement value, Type type)
            {
                XElement typed = value.Elements().FirstOrDefault();
                switch (typed == null ? "string" : typed.Name.LocalName)
                {
                    case "array":
                        XElement[] items = typed.Element("data").Elements("value").ToArray();
                        Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                        for (int i = 0; i < items.Length; i++) { array.SetValue(FromXml(items[i], type.GetElementType()), i); }
                        return array;
                    case "struct":
                        object structure = Activator.CreateInstance(type);
                        foreach (XElement member in typed.Elements("member"))
                        {
                            FieldInfo field = type.GetField(member.Element("name").Value);
                            if (field != null) { field.SetValue(structure, FromXml(member.Element("value"), field.FieldType)); }
                        }
                        return structure;
                    case "int":
                    case "i4":
                        return int.Parse(typed.Value);
                    default:
                        return value.Value;
                }
            }
        }
    }
}
