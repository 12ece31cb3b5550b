/*
 * Loads pet rows from CSV text and indexes them by id. Load parses the text into a CSVTable of
 * PetData filled by PetData.Set, then copies each named row into dic, and GetPetData reads only
 * that dictionary. PetData also builds model names by age and records ownership as a bit in an
 * owner's mask.
 */
using System.Collections.Generic;

namespace DalleRix
{
    public class PetDB
    {
        private static Dictionary<int, PetData> dic = new Dictionary<int, PetData>();

        private static CSVTable<PetData> table = null;

        public static void Load(string csvText)
        {
            table = new CSVTable<PetData>(csvText);

            foreach (var petdata in table.Datas)
            {
                //이름이 없으면 건너뜀
                if (string.IsNullOrEmpty(petdata.Name))
                    continue;

                // Add throws on a repeated PetId, and because dic is never cleared, a second Load
                // throws on the first id again.
                dic.Add(petdata.PetId, petdata);
            }
        }

        public static bool IsLoaded()
        {
            return table != null;
        }

        public static PetData GetPetData(int petId)
        {
            // Returns null for unknown ids, including rows skipped for a blank name.
            if (!dic.ContainsKey(petId)) return null;
            return dic[petId];
        }

        public class PetData : CSVTableData
        {
            private int petId;
            private int usePrice; //격
            private string name;
            private string modelname;
            private string desc;

            public PetData()
            {
            }

            public PetData(int petId, string name, string modelname, string desc, int usePrice)
            {
                this.petId = petId;
                this.usePrice = usePrice;
                this.modelname = modelname;
                this.name = name;
                this.desc = desc;
            }

            /// <summary>
            /// Cells in order: id, name, model name, description, use price.
            /// </summary>
            public override void Set(CSVLineReader reader)
            {
                petId = ParseInt(reader.Next());
                name = reader.Next();
                modelname = reader.Next();
                desc = reader.Next();
                usePrice = ParseInt(reader.Next());
            }

            public int PetId
            {
                get { return petId; }
            }

            public int UsePrice
            {
                get { return usePrice; }
            }

            public string Name
            {
                get { return name; }
            }

            private static string[] model_postfix = {"S", "M", "L"};

            /// <summary>
            /// age indexes the suffix array, so only 0, 1 and 2 are valid, and age 1 appends M.
            /// Other values throw IndexOutOfRangeException.
            /// </summary>
            public string GetModelName(int age)
            {
                return modelname + model_postfix[age];
            }

            public string Desc
            {
                get { return desc; }
            }

            /// <summary>
            /// Sets bit petId in the owner's mask: petId 3 ORs in 1&lt;&lt;3 = 8. The shift is on
            /// an int, and C# uses only its low five bits as the count, so petId 32 sets the same
            /// bit as 0.
            /// </summary>
            public void AddTo(IPetOwner owner)
            {
                owner.ownedpets |= (1 << petId);
            }
        }
    }
}
