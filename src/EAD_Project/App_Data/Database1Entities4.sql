CREATE TABLE Questions (QuesId INTEGER PRIMARY KEY, Question1 text, Catagory text, Username text);
CREATE TABLE Users (Username text PRIMARY KEY, Name text, Email text, Password text);
CREATE TABLE Interests (Username text PRIMARY KEY, Sports int, Movies int, Studies int, CSharp int);
