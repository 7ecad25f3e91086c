/*
 * Declares an empty subclass of CBase with no members of its own.
 */
using System.Data.Common;

namespace EM.Client.Cls
{
    public class KnowledgeAtrribute : CBase
    {
    }
}
