CREATE TABLE carts (Id INTEGER PRIMARY KEY, uName text, product text, price int, quantity int);
CREATE TABLE products (name text PRIMARY KEY, brand text, price int, quantity int, type text, image text);
CREATE TABLE users (Id INTEGER PRIMARY KEY, loginName text, password text, type text);
