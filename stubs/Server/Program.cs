/*
 * Stands in for the client's WCF service (contract IService, basic HTTP binding, SOAP 1.1), which is not
 * part of this project. It answers the two operations the client calls on loopback:
 * GetDataSet(tableName, where) runs "select * from tableName where" on its own database and returns the
 * DataSet; TransData(ds, tableName) stores the DataSet's rows in the table, replacing the rows whose key
 * (the table's first column) is the same. Its database is SQLite, made from the client's ecfo.sql
 * through the Jet stand-in.
 * Usage: EM.Server [address] [database]; address defaults to "service" in SysConfig.xml.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;

namespace EM.Server
{
    public sealed class ServiceStandIn : IDisposable
    {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Contract = "http://tempuri.org/";
        private readonly HttpListener listener = new HttpListener();
        private readonly string connection;

        public ServiceStandIn(string address, string database)
        {
            connection = "Data Source=" + database;
            Uri uri = new Uri(address);
            listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(AppContext.BaseDirectory, "SysConfig.xml"));
            string address = args.Length > 0 ? args[0] : config.SelectSingleNode("config/service").InnerText;
            using (new ServiceStandIn(address, args.Length > 1 ? args[1] : "service.db"))
            {
                Console.WriteLine("Service stand-in listening at " + address);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                using (HttpListenerResponse response = context.Response)
                {
                    try
                    {
                        XmlDocument request = new XmlDocument();
                        request.Load(context.Request.InputStream);
                        XmlElement call = request.GetElementsByTagName("Body", Soap)[0].ChildNodes.OfType<XmlElement>().First();
                        Write(response, 200, call.LocalName, Answer(call));
                    }
                    catch (Exception e)
                    {
                        Write(response, 500, null, e.Message);
                    }
                }
            }
        }

        private DataSet Answer(XmlElement call)
        {
            string tableName = call["tableName", Contract].InnerText;
            using (OleDbConnection db = new OleDbConnection(connection))
            {
                db.Open();
                switch (call.LocalName)
                {
                    case "GetDataSet":
                        DataSet ds = new DataSet();
                        new OleDbDataAdapter("select * from " + tableName + " " + call["where", Contract].InnerText, db).Fill(ds);
                        return ds;
                    case "TransData":
                        DataSet data = (DataSet)new DataContractSerializer(typeof(DataSet), "ds", Contract).ReadObject(new XmlNodeReader(call["ds", Contract]));
                        foreach (DataTable table in data.Tables)
                        {
                            foreach (DataRow row in table.Rows)
                            {
                                Execute(db, "delete from " + tableName + " where " + table.Columns[0].ColumnName + " = ?", row[0]);
                                Execute(db, "insert into " + tableName + " (" + string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) + ") values ("
                                    + string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => "?")) + ")", row.ItemArray);
                            }
                        }
                        return null;
                    default:
                        throw new NotSupportedException(call.LocalName);
                }
            }
        }

        private static void Execute(OleDbConnection db, string sql, params object[] values)
        {
            OleDbCommand command = new OleDbCommand(sql, db);
            foreach (object value in values)
            {
                command.Parameters.Add(new OleDbParameter("@p" + command.Parameters.Count, value));
            }
            command.ExecuteNonQuery();
        }

        private static void Write(HttpListenerResponse response, int status, string operation, object result)
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("s", "Envelope", Soap);
                writer.WriteStartElement("s", "Body", Soap);
                if (status == 200)
                {
                    writer.WriteStartElement(operation + "Response", Contract);
                    if (result != null)
                    {
                        new DataContractSerializer(typeof(DataSet), operation + "Result", Contract).WriteObject(writer, result);
                    }
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("s", "Fault", Soap);
                    writer.WriteElementString("faultcode", "s:Server");
                    writer.WriteElementString("faultstring", (string)result);
                    writer.WriteEndElement();
                }
            }
            byte[] body = Encoding.UTF8.GetBytes(text.ToString());
            response.StatusCode = status;
            response.ContentType = "text/xml; charset=utf-8";
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
