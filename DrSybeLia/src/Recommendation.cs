/*
 * Pairs a suggested rep count with the weight to lift for it.
 */
namespace Dr.SybeLia
{
    public class Recommendation 
    {
        public int NbReps { get; set; }
        public MultiUnityWeight Weight { get; set; }
    }
}
