/*
 * Declares MyStore, a CBase subclass whose only member is a constructor calling the base
 * constructor.
 */
using System.Xml.XPath;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Net.Mail;
using EM.Client.Common;

namespace EM.Client.Cls
{
    public class MyStore :CBase
    {


        public MyStore()
            : base()
        {

        }
    }
}
