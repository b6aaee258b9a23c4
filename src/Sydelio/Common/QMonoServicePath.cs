/*
 * Passes the hierarchy path string unchanged to MonoServicePath's constructor.
 */
namespace Sydelio.Common
{
    public class QMonoServicePath : MonoServicePath
    {
        public QMonoServicePath(string pathInHierarchy) : base(pathInHierarchy)
        {
        }
    }
}
