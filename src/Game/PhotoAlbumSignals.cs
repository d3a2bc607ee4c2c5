/*
 * Signals for saving a picture by name, and for requesting and receiving a picked album image.
 */
using UnityEngine;

namespace Game {
public class PhotoAlbumSaveImageSignal : strange.extensions.signal.impl.Signal<string>
{
}

public class ResultPickImageByAlbumSignal : strange.extensions.signal.impl.Signal<PhotoAssetsData>
{
}

public class RequestPickImageByAlbumSignal : strange.extensions.signal.impl.Signal
{
}

}
