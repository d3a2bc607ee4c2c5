/*
 * Binds the photo studio signals and TallenorDressupData in the scene module, and wires the album
 * save and pick-request signals to their commands. CleanSignals unbinds each of them. The move,
 * init and pick-result signals have no bound command.
 */
using UnityEngine;
using ZenmeNia;

namespace Game {
public class GamePhotoModule : TallenorSceneModuleBase
{
	protected override void InitSignals ()
	{
		base.InitSignals();
		
		Bind<PhotoStudioBgImageMoveSignal>();
		
		Bind<PhotoInitBgImageByTypeSignal>();
		
		Bind<PhotoAlbumSaveImageSignal>();
		BindCommand<PhotoAlbumSaveImageSignal, PhotoAlbumSaveImageCommand>();
		
		Bind<ResultPickImageByAlbumSignal>();
		Bind<RequestPickImageByAlbumSignal>();
		BindCommand<RequestPickImageByAlbumSignal, RequestPickImageByAlbumCommand>();
		
		Bind <TallenorDressupData>();
	}
	
	protected override void CleanSignals ()
	{
		base.CleanSignals();
		Unbind<PhotoStudioBgImageMoveSignal>();
		
		Unbind<PhotoInitBgImageByTypeSignal>();
		
		Unbind<PhotoAlbumSaveImageSignal>();
		
		Unbind<ResultPickImageByAlbumSignal>();
		Unbind<RequestPickImageByAlbumSignal>();
		
		Unbind <TallenorDressupData>();
	}
}
}
