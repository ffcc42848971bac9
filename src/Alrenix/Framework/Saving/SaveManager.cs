/*
 * Static entry point for saving: every call forwards to one shared ISaveController, an
 * EasySaveController unless SetSaveController replaces it. Save methods are skipped once
 * stopSaving is set, while loads, deletes and Exists always reach the controller.
 */
using UnityEngine;

namespace Alrenix.Framework.Saving
{
	public static class SaveManager
    {

		static ISaveController saveController = new EasySaveController();
        static bool stopSaving = false;

        #region Main Interface

		/// <summary>
		/// Replaces the controller for all later calls but leaves stopSaving as it is, so after
		/// DeleteAndStopSaving a new controller serves loads but receives no saves.
		/// </summary>
		public static void SetSaveController<T>(ISaveController saveControllerImpl)
		{
			saveController = saveControllerImpl;
		}

		public static void Save<T>(T param, string identifier)
		{
            if(!stopSaving)
			    saveController.Save<T>(param, identifier);
		}

		public static void SaveArray<T>(T[] param, string identifier)
		{
            if (!stopSaving)
                saveController.SaveArray<T>(param, identifier);
		}

		public static void Save2DArray<T>(T[, ] param, string identifier)
		{
            if (!stopSaving)
                saveController.Save2DArray<T>(param, identifier);
		}

		public static void Save3DArray<T>(T[, , ] param, string identifier)
		{
            if (!stopSaving)
                saveController.Save3DArray<T>(param, identifier);
		}

		public static T Load<T>(string identifier)
		{
			return saveController.Load<T>(identifier);
		}

		public static T[] LoadArray<T>(string identifier)
		{
			return saveController.LoadArray<T>(identifier);
		}

		public static T[, ] Load2DArray<T>(string identifier)
		{
			return saveController.Load2DArray<T>(identifier);
		}

		public static T[, , ] Load3DArray<T>(string identifier)
		{
			return saveController.Load3DArray<T>(identifier);
		}

        public static object LoadObject(string identifier)
        {
            return saveController.LoadObject(identifier);
        }

		public static void Delete(string identifier)
		{
			saveController.Delete(identifier);
		}

		public static void DeleteAll()
		{
			saveController.DeleteAll();
		}

        /// <summary>
        /// Deletes all saved values, then disables saving.  WARNING: use this with care and only before re-starting the game!
        /// </summary>
        public static void DeleteAndStopSaving()
        {
            // Deletes through the current controller before dropping it. Afterwards Load, Delete,
            // DeleteAll and Exists have no controller and throw NullReferenceException until
            // SetSaveController is called, and nothing in this class clears stopSaving.
            saveController.DeleteAll();
            saveController = null;
            stopSaving = true;
        }


        public static bool Exists(string identifier)
        {
            return saveController.Exists(identifier);
        }


        #endregion

    }

}
