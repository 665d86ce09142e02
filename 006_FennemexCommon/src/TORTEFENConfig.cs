/*
 * Defines the tag codes of an ECG record as public static string fields, each holding four
 * uppercase hex digits, and lists all 108 of them in EcgNos. The codes fall into 14 sections, 01
 * through 0E. Each section starts with a header code ending in 00, followed by its fields numbered
 * upward with no gaps. Nothing here parses or checks the codes; the fields and the array are plain
 * writable statics that other code reads.
 */
using Fennemex.Utilities;

namespace Fennemex.Common
{
    /// <summary>
    /// Static initializers run in textual order, so the string fields must stay declared above
    /// EcgNos; if EcgNos came first, it would be filled with nulls. Within a section, the low byte
    /// equals the offset from the section header in EcgNos, so "0205" sits at index 5 + 5 = 10 and
    /// "0A0B" at 85 + 11 = 96, and the last entry, "0E02", is at index 107. Codes use uppercase
    /// letters, such as "020A", and string equality is case sensitive, so a lowercase "020a" would
    /// not match.
    /// </summary>
    public class TORTEFENConfig
    {
        /// <summary>
        /// Tag codes (hex text): the high byte is the section, the low byte the field within it.
        /// </summary>
        public static string
              ECG_NO_FILE = "0100",
              ECG_NO_FILE_NAME = "0101",
              ECG_NO_MACHINE_TYPE = "0102",
              ECG_NO_MACHINE_SOFTWARE_VERSION = "0103",
              ECG_NO_MACHINE_SOFTWARE_TIME = "0104",
              ECG_NO_BASE = "0200",
              ECG_NO_BASE_SN = "0201",
              ECG_NO_BASE_VERSION = "0202",
              ECG_NO_BASE_TYPE = "0203",
              ECG_NO_BASE_TIME = "0204",
              ECG_NO_BASE_LEAD = "0205",
              ECG_NO_BASE_SAMPLE = "0206",
              ECG_NO_BASE_SECOND = "0207",
              ECG_NO_BASE_PACE = "0208",
              ECG_NO_BASE_LEAD_SYSTEM = "0209",
              ECG_NO_BASE_LEAD_NAME = "020A",
              ECG_NO_BASE_CUSTOM_TYPE = "020B",
              ECG_NO_BASE_CUSTOM_DATA = "020C",
              ECG_NO_BASE_SPEED = "020D",
              ECG_NO_BASE_GAIN = "020E",
              ECG_NO_BASE_LAYOUT = "020F",
              ECG_NO_BASE_WAVEFORM_POSITION = "0210",
              ECG_NO_BASE_RECORD_ORDER = "0211",
              ECG_NO_BASE_SINGLE_RHYTHM = "0212",
              ECG_NO_BASE_THREE_RHYTHM1 = "0213",
              ECG_NO_BASE_THREE_RHYTHM2 = "0214",
              ECG_NO_BASE_THREE_RHYTHM3 = "0215",
              ECG_NO_BASE_HEART_POSTION = "0216",
              ECG_NO_BASE_AUTO_GAIN_SIGN = "0217",
              ECG_NO_BASE_GAIN_PRECORDIAL = "0218",
              ECG_NO_BASE_MACHINE_TYPE_NAME = "0219",
              ECG_NO_PATIENT = "0300",
              ECG_NO_PATIENT_ID = "0301",
              ECG_NO_PATIENT_NAME = "0302",
              ECG_NO_PATIENT_GENDER = "0303",
              ECG_NO_PATIENT_BIRTHDAY = "0304",
              ECG_NO_PATIENT_WEIGHT = "0305",
              ECG_NO_PATIENT_HEIGHT = "0306",
              ECG_NO_PATIENT_AGE = "0307",
              ECG_NO_PATIENT_AGE_UNIT = "0308",
              ECG_NO_PATIENT_RACE = "0309",
              ECG_NO_PATIENT_DRUG1 = "030A",
              ECG_NO_PATIENT_DRUG2 = "030B",
              ECG_NO_PATIENT_CDRUG1 = "030C",
              ECG_NO_PATIENT_CDRUG2 = "030D",
              ECG_NO_PATIENT_QTC_TYPE = "030E",
              ECG_NO_PATIENT_DEPARTMENTS = "030F",
              ECG_NO_PATIENT_BED_NUMBER = "0310",
              ECG_NO_DOCTOR = "0400",
              ECG_NO_DOCTOR_REQUEST = "0401",
              ECG_NO_DOCTOR_DIAGNOSIS = "0402",
              ECG_NO_RECORD = "0500",
              ECG_NO_RECORD_BASELINE = "0501",
              ECG_NO_RECORD_MYOELECT = "0502",
              ECG_NO_RECORD_FREQUENCY = "0503",
              ECG_NO_MEASURE = "0600",
              ECG_NO_MEASURE_HR = "0601",
              ECG_NO_MEASURE_PR = "0602",
              ECG_NO_MEASURE_QRS = "0603",
              ECG_NO_MEASURE_QT = "0604",
              ECG_NO_MEASURE_QTC = "0605",
              ECG_NO_MEASURE_P = "0606",
              ECG_NO_MEASURE_QRS_ = "0607",
              ECG_NO_MEASURE_T = "0608",
              ECG_NO_MEASURE_RV5 = "0609",
              ECG_NO_MEASURE_SV1 = "060A",
              ECG_NO_MEASURE_AVERAGE = "060B",
              ECG_NO_MEASURE_ST = "060C",
              ECG_NO_MEASURE_P_INTERVAL = "060D",
              ECG_NO_RESULT = "0700",
              ECG_NO_RESULT_MINNESOTA = "0701",
              ECG_NO_RESULT_CODE = "0702",
              ECG_NO_RESULT_ADVICE = "0703",
              ECG_NO_RESULT_CLASSIFY = "0704",
              ECG_NO_RESULT_NOTE = "0705",
              ECG_NO_WAVEFORM = "0800",
              ECG_NO_WAVEFORM_DATA = "0801",
              ECG_NO_WAVEFORM_SIZE = "0802",
              ECG_NO_C_MEASURE = "0900",
              ECG_NO_C_MEASURE_P_RT = "0901",
              ECG_NO_C_MEASURE_QRS_RT = "0902",
              ECG_NO_C_MEASURE_ST_T_RT = "0903",
              ECG_NO_C_MEASURE_P_MAX_A = "0904",
              ECG_NO_C_MEASURE_QRS_MAX_A = "0905",
              ECG_NO_C_MEASURE_ST_T_MAX_A = "0906",

              ECG_NO_C_PLANE_MEASURE = "0A00",
              ECG_NO_C_PLANE_MEASURE_X_Y = "0A01",
              ECG_NO_C_PLANE_MEASURE_X_Z = "0A02",
              ECG_NO_C_PLANE_MEASURE_Z_Y = "0A03",
              ECG_NO_C_PLANE_MEASURE_F_4 = "0A04",
              ECG_NO_C_PLANE_MEASURE_H_4 = "0A05",
              ECG_NO_C_PLANE_MEASURE_S_4 = "0A06",
              ECG_NO_C_VCG_PQST_POS = "0A07",
              ECG_NO_C_VCG_STJ_VEC = "0A08",
              ECG_NO_C_PLANE_MEASURE_ST_T_F_4 = "0A09",
              ECG_NO_C_PLANE_MEASURE_ST_T_H_4 = "0A0A",
              ECG_NO_C_PLANE_MEASURE_ST_T_S_4 = "0A0B",

              ECG_NO_C_QTD = "0B00",
              ECG_NO_C_QTD_Q = "0B01",
              ECG_NO_C_QTD_T = "0B02",
              ECG_NO_C_QTD_ARG = "0B03",
              ECG_NO_C_VLP = "0C00",
              ECG_NO_C_VLP_ARG = "0C01",
              ECG_NO_C_RHY = "0D00",
              ECG_NO_C_RHYINDEX = "0D01",
              ECG_NO_C_HRV = "0E00",
              ECG_NO_C_HRV_ARG = "0E01",
              ECG_NO_C_HRV_ARPT = "0E02";

        /// <summary>
        /// The array is built once, when the type initializes, from the values the fields hold at
        /// that moment. It copies those values, so assigning an ECG_NO_* field later does not
        /// change EcgNos. The order matches the field declaration order, so code that reads the
        /// array by position depends on it. For example, index 0 is ECG_NO_FILE and index 5 is
        /// ECG_NO_BASE. Inserting or removing a key shifts every later index, so add new keys at
        /// the end of their group only if all positional readers are updated too. The array field
        /// is public and writable, so callers can replace it or its elements.
        /// </summary>
        public static string[] EcgNos = new string[]{
                        ECG_NO_FILE ,
                        ECG_NO_FILE_NAME                    ,
                        ECG_NO_MACHINE_TYPE                 ,
                        ECG_NO_MACHINE_SOFTWARE_VERSION     ,
                        ECG_NO_MACHINE_SOFTWARE_TIME

                        ,ECG_NO_BASE                         
                        ,ECG_NO_BASE_SN                     
                        ,ECG_NO_BASE_VERSION                
                        ,ECG_NO_BASE_TYPE                   
                        ,ECG_NO_BASE_TIME                   
                        ,ECG_NO_BASE_LEAD                   
                        ,ECG_NO_BASE_SAMPLE                 
                        ,ECG_NO_BASE_SECOND                 
                        ,ECG_NO_BASE_PACE                   
                        ,ECG_NO_BASE_LEAD_SYSTEM            
                        ,ECG_NO_BASE_LEAD_NAME              
                        ,ECG_NO_BASE_CUSTOM_TYPE            
                        ,ECG_NO_BASE_CUSTOM_DATA            
                        ,ECG_NO_BASE_SPEED                  
                        ,ECG_NO_BASE_GAIN                   
                        ,ECG_NO_BASE_LAYOUT                 
                        ,ECG_NO_BASE_WAVEFORM_POSITION      
                        ,ECG_NO_BASE_RECORD_ORDER
                        ,ECG_NO_BASE_SINGLE_RHYTHM          
                        ,ECG_NO_BASE_THREE_RHYTHM1          
                        ,ECG_NO_BASE_THREE_RHYTHM2          
                        ,ECG_NO_BASE_THREE_RHYTHM3          
                        ,ECG_NO_BASE_HEART_POSTION          
                        ,ECG_NO_BASE_AUTO_GAIN_SIGN         
                        ,ECG_NO_BASE_GAIN_PRECORDIAL
                        ,ECG_NO_BASE_MACHINE_TYPE_NAME      

                        ,ECG_NO_PATIENT                     
                        ,ECG_NO_PATIENT_ID                  
                        ,ECG_NO_PATIENT_NAME                
                        ,ECG_NO_PATIENT_GENDER              
                        ,ECG_NO_PATIENT_BIRTHDAY            
                        ,ECG_NO_PATIENT_WEIGHT              
                        ,ECG_NO_PATIENT_HEIGHT              
                        ,ECG_NO_PATIENT_AGE                 
                        ,ECG_NO_PATIENT_AGE_UNIT            
                        ,ECG_NO_PATIENT_RACE                
                        ,ECG_NO_PATIENT_DRUG1               
                        ,ECG_NO_PATIENT_DRUG2               
                        ,ECG_NO_PATIENT_CDRUG1              
                        ,ECG_NO_PATIENT_CDRUG2              
                        ,ECG_NO_PATIENT_QTC_TYPE            
                        ,ECG_NO_PATIENT_DEPARTMENTS         
                        ,ECG_NO_PATIENT_BED_NUMBER

                        ,ECG_NO_DOCTOR                      
                        ,ECG_NO_DOCTOR_REQUEST              
                        ,ECG_NO_DOCTOR_DIAGNOSIS            

                        ,ECG_NO_RECORD                      
                        ,ECG_NO_RECORD_BASELINE             
                        ,ECG_NO_RECORD_MYOELECT             
                        ,ECG_NO_RECORD_FREQUENCY            

                        ,ECG_NO_MEASURE                     
                        ,ECG_NO_MEASURE_HR                  
                        ,ECG_NO_MEASURE_PR                  
                        ,ECG_NO_MEASURE_QRS                 
                        ,ECG_NO_MEASURE_QT                  
                        ,ECG_NO_MEASURE_QTC                 
                        ,ECG_NO_MEASURE_P                   
                        ,ECG_NO_MEASURE_QRS_                
                        ,ECG_NO_MEASURE_T                   
                        ,ECG_NO_MEASURE_RV5                 
                        ,ECG_NO_MEASURE_SV1                 
                        ,ECG_NO_MEASURE_AVERAGE             
                        ,ECG_NO_MEASURE_ST                  
                        ,ECG_NO_MEASURE_P_INTERVAL          

                        ,ECG_NO_RESULT                      
                        ,ECG_NO_RESULT_MINNESOTA            
                        ,ECG_NO_RESULT_CODE                 
                        ,ECG_NO_RESULT_ADVICE               
                        ,ECG_NO_RESULT_CLASSIFY             
                        ,ECG_NO_RESULT_NOTE                 

                        ,ECG_NO_WAVEFORM                    
                        ,ECG_NO_WAVEFORM_DATA               
                        ,ECG_NO_WAVEFORM_SIZE               

                        ,ECG_NO_C_MEASURE                   
                        ,ECG_NO_C_MEASURE_P_RT              
                        ,ECG_NO_C_MEASURE_QRS_RT            
                        ,ECG_NO_C_MEASURE_ST_T_RT           
                        ,ECG_NO_C_MEASURE_P_MAX_A           
                        ,ECG_NO_C_MEASURE_QRS_MAX_A         
                        ,ECG_NO_C_MEASURE_ST_T_MAX_A        

                        ,ECG_NO_C_PLANE_MEASURE             
                        ,ECG_NO_C_PLANE_MEASURE_X_Y         
                        ,ECG_NO_C_PLANE_MEASURE_X_Z         
                        ,ECG_NO_C_PLANE_MEASURE_Z_Y         
                        ,ECG_NO_C_PLANE_MEASURE_F_4         
                        ,ECG_NO_C_PLANE_MEASURE_H_4         
                        ,ECG_NO_C_PLANE_MEASURE_S_4         
                        ,ECG_NO_C_VCG_PQST_POS
                        ,ECG_NO_C_VCG_STJ_VEC
                        ,ECG_NO_C_PLANE_MEASURE_ST_T_F_4
                        ,ECG_NO_C_PLANE_MEASURE_ST_T_H_4    
                        ,ECG_NO_C_PLANE_MEASURE_ST_T_S_4

                        ,ECG_NO_C_QTD                       
                        ,ECG_NO_C_QTD_Q                     
                        ,ECG_NO_C_QTD_T                     
                        ,ECG_NO_C_QTD_ARG                   
                        ,ECG_NO_C_VLP                       
                        ,ECG_NO_C_VLP_ARG
                        ,ECG_NO_C_RHY
                        ,ECG_NO_C_RHYINDEX
                        ,ECG_NO_C_HRV                       
                        ,ECG_NO_C_HRV_ARG                   
                        ,ECG_NO_C_HRV_ARPT
        };
    }
}
