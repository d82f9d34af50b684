/*
 * Stores an integer index, zero by default, which the property reads and sets without checks.
 */
namespace FentaTo
{
    public class BaseCacheObj
    {
        protected int mIndex = 0;

        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }

        public BaseCacheObj() { }
    }
}
