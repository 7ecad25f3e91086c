/*
 * Declares a public class whose only member is an empty parameterless constructor.
 */
using System.Windows;
using System.Windows.Controls;


using Microsoft.Win32;


using System.ServiceModel.Channels;


namespace EM.Client
{
    public class ClassCommon
    {
        public ClassCommon()
        {

        }

    }//end class
}//end namespace
