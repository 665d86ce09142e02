using Fennemex.Utilities;

namespace Fennemex.Common
{
    /// <summary>
    /// A catalogue of record field keys, grouped by section: file, base, patient, doctor, record,
    /// measure, result, waveform, and the C_ computed blocks. Each group starts with a section key
    /// and is followed by its field keys.
    /// </summary>
    public class TORTEFENConfig
    {
        /// <summary>
        /// These are plain static fields, not constants, and this type gives them no initializer.
        /// Any value they hold must be assigned elsewhere at run time.
        /// </summary>
        public static string
              ECG_NO_FILE,
              ECG_NO_FILE_NAME,
              ECG_NO_MACHINE_TYPE,
              ECG_NO_MACHINE_SOFTWARE_VERSION,
              ECG_NO_MACHINE_SOFTWARE_TIME,
              ECG_NO_BASE,
              ECG_NO_BASE_SN,
              ECG_NO_BASE_VERSION,
              ECG_NO_BASE_TYPE,
              ECG_NO_BASE_TIME,
              ECG_NO_BASE_LEAD,
              ECG_NO_BASE_SAMPLE,
              ECG_NO_BASE_SECOND,
              ECG_NO_BASE_PACE,
              ECG_NO_BASE_LEAD_SYSTEM,
              ECG_NO_BASE_LEAD_NAME,
              ECG_NO_BASE_CUSTOM_TYPE,
              ECG_NO_BASE_CUSTOM_DATA,
              ECG_NO_BASE_SPEED,
              ECG_NO_BASE_GAIN,
              ECG_NO_BASE_LAYOUT,
              ECG_NO_BASE_WAVEFORM_POSITION,
              ECG_NO_BASE_RECORD_ORDER,
              ECG_NO_BASE_SINGLE_RHYTHM,
              ECG_NO_BASE_THREE_RHYTHM1,
              ECG_NO_BASE_THREE_RHYTHM2,
              ECG_NO_BASE_THREE_RHYTHM3,
              ECG_NO_BASE_HEART_POSTION,
              ECG_NO_BASE_AUTO_GAIN_SIGN,
              ECG_NO_BASE_GAIN_PRECORDIAL,
              ECG_NO_BASE_MACHINE_TYPE_NAME,
              ECG_NO_PATIENT,
              ECG_NO_PATIENT_ID,
              ECG_NO_PATIENT_NAME,
              ECG_NO_PATIENT_GENDER,
              ECG_NO_PATIENT_BIRTHDAY,
              ECG_NO_PATIENT_WEIGHT,
              ECG_NO_PATIENT_HEIGHT,
              ECG_NO_PATIENT_AGE,
              ECG_NO_PATIENT_AGE_UNIT,
              ECG_NO_PATIENT_RACE,
              ECG_NO_PATIENT_DRUG1,
              ECG_NO_PATIENT_DRUG2,
              ECG_NO_PATIENT_CDRUG1,
              ECG_NO_PATIENT_CDRUG2,
              ECG_NO_PATIENT_QTC_TYPE,
              ECG_NO_PATIENT_DEPARTMENTS,
              ECG_NO_PATIENT_BED_NUMBER,
              ECG_NO_DOCTOR,
              ECG_NO_DOCTOR_REQUEST,
              ECG_NO_DOCTOR_DIAGNOSIS,
              ECG_NO_RECORD,
              ECG_NO_RECORD_BASELINE,
              ECG_NO_RECORD_MYOELECT,
              ECG_NO_RECORD_FREQUENCY,
              ECG_NO_MEASURE,
              ECG_NO_MEASURE_HR,
              ECG_NO_MEASURE_PR,
              ECG_NO_MEASURE_QRS,
              ECG_NO_MEASURE_QT,
              ECG_NO_MEASURE_QTC,
              ECG_NO_MEASURE_P,
              ECG_NO_MEASURE_QRS_,
              ECG_NO_MEASURE_T,
              ECG_NO_MEASURE_RV5,
              ECG_NO_MEASURE_SV1,
              ECG_NO_MEASURE_AVERAGE,
              ECG_NO_MEASURE_ST,
              ECG_NO_MEASURE_P_INTERVAL,
              ECG_NO_RESULT,
              ECG_NO_RESULT_MINNESOTA,
              ECG_NO_RESULT_CODE,
              ECG_NO_RESULT_ADVICE,
              ECG_NO_RESULT_CLASSIFY,
              ECG_NO_RESULT_NOTE,
              ECG_NO_WAVEFORM,
              ECG_NO_WAVEFORM_DATA,
              ECG_NO_WAVEFORM_SIZE,
              ECG_NO_C_MEASURE,
              ECG_NO_C_MEASURE_P_RT,
              ECG_NO_C_MEASURE_QRS_RT,
              ECG_NO_C_MEASURE_ST_T_RT,
              ECG_NO_C_MEASURE_P_MAX_A,
              ECG_NO_C_MEASURE_QRS_MAX_A,
              ECG_NO_C_MEASURE_ST_T_MAX_A,

              ECG_NO_C_PLANE_MEASURE,
              ECG_NO_C_PLANE_MEASURE_X_Y,
              ECG_NO_C_PLANE_MEASURE_X_Z,
              ECG_NO_C_PLANE_MEASURE_Z_Y,
              ECG_NO_C_PLANE_MEASURE_F_4,
              ECG_NO_C_PLANE_MEASURE_H_4,
              ECG_NO_C_PLANE_MEASURE_S_4,
              ECG_NO_C_VCG_PQST_POS,
              ECG_NO_C_VCG_STJ_VEC,
              ECG_NO_C_PLANE_MEASURE_ST_T_F_4,
              ECG_NO_C_PLANE_MEASURE_ST_T_H_4,
              ECG_NO_C_PLANE_MEASURE_ST_T_S_4,

              ECG_NO_C_QTD,
              ECG_NO_C_QTD_Q,
              ECG_NO_C_QTD_T,
              ECG_NO_C_QTD_ARG,
              ECG_NO_C_VLP,
              ECG_NO_C_VLP_ARG,
              ECG_NO_C_RHY,
              ECG_NO_C_RHYINDEX,
              ECG_NO_C_HRV,
              ECG_NO_C_HRV_ARG,
              ECG_NO_C_HRV_ARPT;

        /// <summary>
        /// The array is built once, when the type initializes, from whatever the fields hold at
        /// that moment. It copies those values, so assigning an ECG_NO_* field later does not
        /// change EcgNos. Anything that relies on EcgNos must fill the array again after the keys
        /// are assigned. The order matches the field declaration order, so code that reads the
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
