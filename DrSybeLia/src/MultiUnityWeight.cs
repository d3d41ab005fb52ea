/*
 * Weight kept as the number the user entered plus its unit. The kg and lb views are converted on
 * each read, so the entered value itself never changes.
 */
namespace Dr.SybeLia
{
    public enum WeightUnities
	{
        Lb,
        Kg
	}
    public class MultiUnityWeight 
    {
        /// <summary>
        /// The parameterless form gives 100 kg.
        /// </summary>
        public MultiUnityWeight()
		{
            Entered = 100;
            Unity = WeightUnities.Kg;
		}
        
        public MultiUnityWeight(decimal weight, WeightUnities unity)
        {
            Entered = weight;
            Unity = unity;
        }

        public WeightUnities Unity { get; set; }
        public decimal Entered { get; set; }
        /// <summary>
        /// Example: 220 entered in Lb reads as 220 × 0.453592 ≈ 99.79 kg. The two conversion
        /// factors are separate constants, so a kg to lb to kg round trip can differ slightly.
        /// </summary>
        public decimal Kg
        {
            get
            {
                if (Unity == WeightUnities.Kg)
                {
                    return Entered;
                }
                else
                {
                    //convert to Kg 
                    return Entered * 0.453592M;
                }
            }
        }

        public decimal Lb
        {
            get
            {
                if (Unity == WeightUnities.Lb)
                {
                    return Entered;
                }
                else
                {
                    //convert to Lb 
                    return Entered * 2.20462M;
                }
            }
        }
    }
}
