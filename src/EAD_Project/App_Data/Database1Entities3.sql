CREATE TABLE Movie1 (Id INTEGER PRIMARY KEY, Name TEXT, PathImage TEXT, Description TEXT, Showing TEXT, Actors TEXT, Directors TEXT, MovieType TEXT, Timings TEXT);
CREATE TABLE User1 (Id INTEGER PRIMARY KEY, Name TEXT, UserName TEXT, Email TEXT, Password TEXT);
INSERT INTO Movie1 (Name, Description, Showing, Actors, Directors, MovieType, Timings) VALUES
('The Ring', 'A cursed videotape', 'Yes', 'Naomi Watts', 'Gore Verbinski', 'Horror', '18:00'),
('Die Hard', 'A siege in a tower', 'Yes', 'Bruce Willis', 'John McTiernan', 'Action', '20:00'),
('Toy Story', 'Toys that come alive', 'Yes', 'Tom Hanks', 'John Lasseter', 'Animated', '14:00'),
('Up', 'A house lifted by balloons', 'No', 'Ed Asner', 'Pete Docter', 'Animated', '16:00');
