CREATE TABLE Logins (Id INTEGER PRIMARY KEY, Name text, Password text, Email text, Type text);
CREATE TABLE Mobiles (Id INTEGER PRIMARY KEY, Path text, OS text, Memory text, Colour text, Browser text, Processor text, RingTone text, CompanyName text, Model text, Status text, Price int, Camera int);
INSERT INTO Logins (Name, Password, Email, Type) VALUES ('admin', 'admin', 'admin@shop.local', 'Admin');
