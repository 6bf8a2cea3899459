/*
 * Three integer counts, pre, post and total, kept in public mutable fields and set together by the
 * constructor.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Deltas
    {
        public int Pre;
        public int Post;
        public int Total;

        public Deltas(int pre, int post, int total)
        {
            Pre = pre;
            Post = post;
            Total = total;
        }
    }
}
