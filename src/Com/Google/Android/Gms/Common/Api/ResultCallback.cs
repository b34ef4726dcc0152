/*
 * Callback interface that receives one result, constrained to Result, through onResult.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result
    {
        void onResult( R arg_Result_1 );

    }
}
