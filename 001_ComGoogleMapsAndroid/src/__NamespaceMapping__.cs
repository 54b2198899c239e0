internal delegate bool _JniMarshal_PPDDDD_Z (nint jnienv, nint klass, double p0, double p1, double p2, double p3);
internal delegate bool _JniMarshal_PPDD_Z (nint jnienv, nint klass, double p0, double p1);
internal delegate nint _JniMarshal_PPD_L (nint jnienv, nint klass, double p0);
internal delegate void _JniMarshal_PPD_V (nint jnienv, nint klass, double p0);
internal delegate void _JniMarshal_PPFFLL_V (nint jnienv, nint klass, float p0, float p1, nint p2, nint p3);
internal delegate void _JniMarshal_PPFF_V (nint jnienv, nint klass, float p0, float p1);
/// <summary>
/// Takes a float and returns a reference, the same shape as getClusters (F)Ljava/util/Set;.
/// </summary>
internal delegate nint _JniMarshal_PPF_L (nint jnienv, nint klass, float p0);
internal delegate void _JniMarshal_PPF_V (nint jnienv, nint klass, float p0);
internal delegate void _JniMarshal_PPIIII_V (nint jnienv, nint klass, int p0, int p1, int p2, int p3);
internal delegate nint _JniMarshal_PPIII_L (nint jnienv, nint klass, int p0, int p1, int p2);
internal delegate int _JniMarshal_PPI_I (nint jnienv, nint klass, int p0);
internal delegate nint _JniMarshal_PPI_L (nint jnienv, nint klass, int p0);
internal delegate void _JniMarshal_PPI_V (nint jnienv, nint klass, int p0);
internal delegate nint _JniMarshal_PPLD_L (nint jnienv, nint klass, nint p0, double p1);
internal delegate void _JniMarshal_PPLI_V (nint jnienv, nint klass, nint p0, int p1);
internal delegate void _JniMarshal_PPLLLLL_V (nint jnienv, nint klass, nint p0, nint p1, nint p2, nint p3, nint p4);
internal delegate nint _JniMarshal_PPLL_L (nint jnienv, nint klass, nint p0, nint p1);
internal delegate void _JniMarshal_PPLL_V (nint jnienv, nint klass, nint p0, nint p1);
internal delegate int _JniMarshal_PPL_I (nint jnienv, nint klass, nint p0);
internal delegate nint _JniMarshal_PPL_L (nint jnienv, nint klass, nint p0);
internal delegate void _JniMarshal_PPL_V (nint jnienv, nint klass, nint p0);
/// <summary>
/// The shape used for StaticCluster's add and remove callbacks: one item reference in, a bool out.
/// </summary>
internal delegate bool _JniMarshal_PPL_Z (nint jnienv, nint klass, nint p0);
internal delegate void _JniMarshal_PPZ_V (nint jnienv, nint klass, bool p0);
internal delegate double _JniMarshal_PP_D (nint jnienv, nint klass);
internal delegate float _JniMarshal_PP_F (nint jnienv, nint klass);
/// <summary>
/// Used by StaticCluster's getSize callback.
/// </summary>
internal delegate int _JniMarshal_PP_I (nint jnienv, nint klass);
/// <summary>
/// Used by StaticCluster's getItems and getPosition callbacks. The returned nint is a new local
/// reference.
/// </summary>
internal delegate nint _JniMarshal_PP_L (nint jnienv, nint klass);
internal delegate void _JniMarshal_PP_V (nint jnienv, nint klass);
internal delegate bool _JniMarshal_PP_Z (nint jnienv, nint klass);
