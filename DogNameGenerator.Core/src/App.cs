/*
 * Creates the favorites table on the resolved database connection, registers a singleton
 * repository over that connection, then starts the app at UpdateViewModel.
 */
using DogNameGenerator.Core.ViewModels;
using DogNameGenerator.DataAccess;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using MvvmCross;
using MvvmCross.ViewModels;

namespace DogNameGenerator.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            var connection = Mvx.IoCProvider.Resolve<IDatabaseService>().Connection;
            // Blocks until the table exists, before the repository is registered.
            connection.CreateTableAsync<FavoriteEntity>().Wait();
            Mvx.IoCProvider.RegisterSingleton<IFavoriteRepository>(new FavoriteRepository(connection));

            RegisterAppStart<UpdateViewModel>();
        }
    }
}
