/*
 * Holds one app-wide set of three workouts (a weight and a rep count each) plus user settings,
 * stored as JSON in a local-storage file. Instance deserializes that file on first use, or builds
 * defaults when the file is missing or unreadable. The stored weights are turned into one-rep-max
 * estimates, and workout 1 is compared against workout 2 to give progress. The three rep counts
 * are averaged to pick a rep range, and the workout 1 estimate then scales the recommended weight.
 * Callers change properties on Instance and must call Save for the change to reach the file.
 */
using PCLStorage;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;

namespace Dr.SybeLia
{
    public class DataHolder
    {
        #region Singleton
        static DataHolder _instance;
        /// <summary>
        /// Defaults are 100 kg and 10 reps for every workout, while the preferred display unit
        /// starts as pounds. A save of these defaults is started on a background task that the
        /// constructor does not wait for.
        /// </summary>
        private DataHolder()
        {
            Weight3 = new MultiUnityWeight(100, WeightUnities.Kg);
            Weight2 = new MultiUnityWeight(100, WeightUnities.Kg);
            Weight1 = new MultiUnityWeight(100, WeightUnities.Kg);
            Reps3 = 10;
            Reps2 = 10;
            Reps1 = 10;
            email = string.Empty;
            WeightUnity = WeightUnities.Lb;
            TutorialDone = false;

            var TaskSave = new System.Threading.Tasks.Task(() =>
            {
                Save();
            });
            TaskSave.Start();
        }

        public  WeightUnities WeightUnity { get; set; }
        public bool TutorialDone { get; set; }

        public static DataHolder Instance
		{
            get
			{
                // The file is read on every access, but its contents are used only while no
                // instance exists yet. A read failure returns null and is handled like a missing
                // file.
                String json = Load();

                if (_instance == null
                    && !String.IsNullOrEmpty(json)) //importing from the file
                {
                    _instance = Newtonsoft.Json.JsonConvert.DeserializeObject<DataHolder>(json);
                }
                if (_instance == null
                    && String.IsNullOrEmpty(json)) //no existing file
                {
                    _instance = new DataHolder();
                }

                return _instance;
            }
        }

        public string email { get; set; }
        public MultiUnityWeight Weight3 { get; set; }
        public MultiUnityWeight Weight2 { get; set; }
        public MultiUnityWeight Weight1 { get; set; }
        public int Reps3 { get; set; }
        public int Reps2 { get; set; }
        public int Reps1 { get; set; }

        /// <summary>
        /// Replaces the whole file each time. Json.NET reads every public getter, so the computed
        /// properties below are also evaluated and written on each save.
        /// </summary>
        public async System.Threading.Tasks.Task Save()
        {
            IFile anIFile = await FileSystem.Current.LocalStorage.CreateFileAsync("DrMaxData.dat", CreationCollisionOption.ReplaceExisting);
            await anIFile.WriteAllTextAsync(Newtonsoft.Json.JsonConvert.SerializeObject(this));
        }

        static private String Load()
        {
            try
            {
                // The async storage calls are blocked on with Result, and any exception is
                // swallowed, so the caller falls back to defaults.
                if (FileSystem.Current.LocalStorage.CheckExistsAsync("DrMaxData.dat").Result == ExistenceCheckResult.FileExists)
                {
                    IFile iFile = FileSystem.Current.LocalStorage.GetFileAsync("DrMaxData.dat").Result;
                    return iFile.ReadAllTextAsync().Result;
                }
            }catch(Exception)
            {}

            return null;
        }
        #endregion

        /// <summary>
        /// Each call builds a new kg weight from the stored weight converted to kg, so the estimate
        /// is the same whichever unit the weight was entered in. Workout21RM and Workout11RM do the
        /// same for their sets.
        /// </summary>
        public MultiUnityWeight Workout31RM
        {
            get
            {
                return new MultiUnityWeight(){ Unity = WeightUnities.Kg, Entered = Compute1RM(Weight3.Kg, Reps3) };
            }
        }
        public MultiUnityWeight Workout21RM
        {
            get
            {
                return new MultiUnityWeight() { Unity = WeightUnities.Kg, Entered = Compute1RM(Weight2.Kg, Reps2) };
            }
        }
        public MultiUnityWeight Workout11RM
        {
            get
            {
                return new MultiUnityWeight() { Unity = WeightUnities.Kg, Entered = Compute1RM(Weight1.Kg, Reps1) };
            }
        }

        /// <summary>
        /// Brzycki formula: weight divided by (1.0278 - 0.0278 × reps). Example: 100 kg for 10 reps
        /// gives 100 / 0.7498 ≈ 133.37 kg, and 1 rep returns the weight itself. The divisor turns
        /// negative from 37 reps up.
        /// </summary>
        public static decimal Compute1RM(decimal WeightKg, int Reps)
        {
            return WeightKg / (decimal)(1.0278 - (0.0278 * Reps));
        }

        public decimal OneRMProgress
        {
            get
            {
                // Percentage change of the workout 1 estimate over the workout 2 estimate:
                // estimates of 110 and 100 give 10. A zero workout 2 estimate makes the decimal
                // division throw.
                return 100 * (Workout11RM.Kg - Workout21RM.Kg) / Workout21RM.Kg;
            }
        }

        public bool eMailStored { get; set; }

        public int RepsAverage
        {
            get
            {
                // Rounds the mean up: 10, 10 and 11 give 31 / 3 ≈ 10.33 and so 11. An all-zero set
                // gives 0, which is lifted to 1 so the switch starts at case 1.
                var res = Convert.ToInt32(Math.Ceiling((Reps3 + Reps2 + Reps1) / 3m));
                if (res == 0) res = 1;

                return res;
            }
        }

        public Recommendation Recommandation
        {
            get
            {
                int MinReps = 0;
                int MaxReps = 0;
                Random rnd = new Random();

                // Maps the average to a rep range. Averages of 7 and 8 pick the low or the high
                // range with equal odds, and any other average not listed uses 8 to 10.
                switch (RepsAverage)
                {
                    case 1:
                        MinReps = 2;
                        MaxReps = 3;
                        break;
                    case 2:
                        MinReps = 3;
                        MaxReps = 4;
                        break;
                    case 3:
                        MinReps = 6;
                        MaxReps = 8;
                        break;
                    case 4:
                        MinReps = 7;
                        MaxReps = 9;
                        break;
                    case 5:
                        MinReps = 9;
                        MaxReps = 11;
                        break;
                    case 6:
                        MinReps = 10;
                        MaxReps = 12;
                        break;
                    case 7:
                    case 8:
                        Random rnd1 = new Random();
                        int ran = rnd1.Next(0, 2);
                        if (ran == 0)
                        {
                            MinReps = 3;
                            MaxReps = 4;
                        }
                        else
                        {
                            MinReps = 11;
                            MaxReps = 12;
                        }
                        break;
                    case 9:
                        MinReps = 3;
                        MaxReps = 5;
                        break;
                    case 10:
                        MinReps = 4;
                        MaxReps = 6;
                        break;
                    case 11:
                        MinReps = 5;
                        MaxReps = 7;
                        break;
                    case 12:
                        MinReps = 6;
                        MaxReps = 8;
                        break;
                    default:
                        MinReps = 8;
                        MaxReps = 10;
                        break;
                }



                // Random.Next excludes its upper bound, so MaxReps + 1 makes the pick MinReps up to
                // MaxReps. Example: case 5 yields 9, 10 or 11.
                int ResultRep = rnd.Next(MinReps, MaxReps + 1);
                var res = new Recommendation() { NbReps = ResultRep };
                // Percentage of the one-rep max that inverts Compute1RM for the chosen reps.
                // Example: 10 reps gives 74.98, so a 133.37 kg workout 1 estimate yields about 100
                // kg.
                decimal rate = (decimal)(102.78 - 2.78 * ResultRep);
                decimal weight = Workout11RM.Kg * rate / 100;
                res.Weight = new MultiUnityWeight(weight, WeightUnities.Kg);

                return res;
            }
        }
    }
}
