/*
 * Holds the patient details for an ECG report in two parallel forms: typed values (gender, age,
 * age unit, race, height, weight) and display strings that a property grid lists under one
 * patient-info category. Each pair, such as Age and AgeStr, is stored in its own field, and
 * setting one never updates the other, so callers must fill both. Setters only store values.
 * Change notification goes through OnPropertyChanged, which none of the setters here call. Each
 * new instance starts with its own EcgFileInfo holding an empty waveform dictionary.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    public class BasicReportInfo: INotifyPropertyChanged
    {
        /// <summary>
        /// Subscribers hear about changes only when OnPropertyChanged is called, by this class or a
        /// derived one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        long id;
        string iD_gender;
        int? iD_age;
        string iD_ageUnit;
        /// <summary>
        /// A separate stored string, not computed from Age and AgeUnit; it can disagree with them
        /// unless the caller keeps them in step.
        /// </summary>
        string iD_ageAndUnit;
        string iD_race;
        int? iD_height;
        double? iD_weight;
        /// <summary>
        /// Backing field for EcgFileInfo, non-null after construction unless a caller assigns null.
        /// </summary>
        EcgFileInfo iD_ecgFileInfo;
        string pId;
        string iD_name;
        string iD_genderStr;
        string iD_ageStr;
        string iD_ageUnitStr;
        string iD_department;
        string iD_bedNo;
        string iD_raceStr;
        string iD_weightStr;
        string iD_heightStr;

        public long Id
        {
            get => id;
            set
            {
                id = value;
            }
        }
        public string Gender
        {
            get => iD_gender;
            set
            {
                iD_gender = value;
            }
        }

        public int? Age
        {
            get => iD_age;
            set
            {
                iD_age = value;
            }
        }
        public string AgeUnit
        {
            get => iD_ageUnit;
            set
            {
                iD_ageUnit = value;
            }
        }
        public string AgeAndUnit
        {
            get => iD_ageAndUnit;
            set
            {
                iD_ageAndUnit = value;
            }
        }
        public string Race
        {
            get => iD_race;
            set
            {
                iD_race = value;
            }
        }
        public int? Height
        {
            get => iD_height;
            set
            {
                iD_height = value;
            }
        }

        public double? Weight
        {
            get => iD_weight;
            set
            {
                iD_weight = value;
            }
        }
        public EcgFileInfo EcgFileInfo
        {
            get => iD_ecgFileInfo;
            set
            {
                iD_ecgFileInfo = value;
            }
        }

        /// <summary>
        /// The leading tab characters in the category name make it sort ahead of categories that
        /// begin with printable characters. ReadOnly(true) stops the grid from editing the value,
        /// though code can still set it.
        /// </summary>
        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("PID")]
        [ReadOnly(true)]
        public string PId
        {
            get => pId;
            set
            {
                pId = value;
            }
        }

        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("姓名")]
        [ReadOnly(true)]
        public string Name
        {
            get => iD_name;
            set
            {
                iD_name = value;
               
            }
        }

        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("性别")]
        [ReadOnly(true)]
        [TypeConverter(typeof(GenderItem))]
        public string GenderStr
        {
            get => iD_genderStr;
            set
            {
                iD_genderStr = value;
               
            }
        }

        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("年龄")]
        [ReadOnly(true)]
        public string AgeStr
        {
            get => iD_ageStr;
            set
            {
                iD_ageStr = value;
               
            }
        }
        /// <summary>
        /// Like GenderStr, this value passes through a converter, here AgeUnitItem, for display.
        /// </summary>
        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("年龄单位")]
        [ReadOnly(true)]
        [TypeConverter(typeof(AgeUnitItem))]
        public string AgeUnitStr
        {
            get => iD_ageUnitStr;
            set
            {
                iD_ageUnitStr = value;
            }
        }
        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("科室")]
        [ReadOnly(true)]
        public string Department
        {
            get => iD_department;
            set
            {
                iD_department = value;
               
            }
        }
        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("床号")]
        [ReadOnly(true)]
        public string BedNo
        {
            get => iD_bedNo;
            set
            {
                iD_bedNo = value;
               
            }
        }

        
        [Category("\t\t患者信息")]
        [BrowsableEx(true)]
        [DisplayName("种族")]
        [ReadOnly(true)]
        [TypeConverter(typeof(RaceItem))]
        public string RaceStr
        {
            get => iD_raceStr;
            set
            {
                iD_raceStr = value;
               
            }
        }

        /// <summary>
        /// Unlike the fields above, this one passes false to BrowsableEx and has no ReadOnly
        /// attribute, so it is set up differently in the grid.
        /// </summary>
        [Category("\t\t患者信息")]
        [BrowsableEx(false)]
        [DisplayName("体重")]
        public string WeightStr
        {
            get => iD_weightStr;
            set
            {
                iD_weightStr = value;
               
            }
        }
        [Category("\t\t患者信息")]
        [BrowsableEx(false)]
        [DisplayName("身高")]
        public string HeightStr
        {
            get => iD_heightStr;
            set
            {
                iD_heightStr = value;
               
            }
        }
        /// <summary>
        /// The handler is copied to a local first, so a subscriber that detaches between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
            
        }
        public BasicReportInfo()
        {
            // The waveform map, keyed by int with PointD arrays as values, starts empty rather
            // than null, so callers can add entries without creating it first.
            EcgFileInfo = new EcgFileInfo()
            {
                Waveform = new Dictionary<int, PointD[]>()
            };
        }
        

    }
}
