/*
 * Contract for user lookup and registration, movie search and editing, and genre counts, used by
 * the Account and Admin controllers and implemented by UserRepository.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;


namespace Ead_Project.Models
{
    public interface IUserRepository
    {
        List<User1> CheckLogin(User1 u);
        List<User1> FindUser(User1 u);
        void AddUser(User1 u);

        List<Movie1> FindMovie(Movie1 m);
        void AddMovie(Movie1 m);

        void UpdateMovie(Movie1 m);
        void DeleteMovie(Movie1 m);
        Boolean CheckAvailability(Movie1 m);

        List<Movie1> MoviesAll();
        List<int> checkGraphs();

    }
}
