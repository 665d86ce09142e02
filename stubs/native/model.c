/* Stands for lib\unmanaged\libmodel.dll (derived leads, Cdecl), convert only: from I, II, V1, V3,
 * V5 it gives V2 and V4 as the mean of their neighbouring chest leads and V6 carried on from V3-V5
 * in a straight line. */
int convert(const float *in, float *out)
{
    out[0] = (in[2] + in[3]) / 2;
    out[1] = (in[3] + in[4]) / 2;
    out[2] = in[4] + (in[4] - in[3]) / 2;
    return 0;
}
