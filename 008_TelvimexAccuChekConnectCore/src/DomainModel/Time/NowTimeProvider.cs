/*
 * Holds the latest NowTime behind one lock, so one thread can store it while others read it. It
 * reads null until first set.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel.Time
{
    public class NowTimeProvider : INowTimeProvider
    {
        private readonly object _lock = new object();
        private NowTime _nowTime;

        public NowTime NowTime
        {
            get { lock (_lock) { return _nowTime; } }
            set { lock (_lock) { _nowTime = value; } }
        }
    }
}
